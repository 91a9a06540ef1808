namespace Selratia.Domain.Constants
{
    /// <summary>
    /// Values 0 to 7 match DOSAGE_UNIT_WITH_SHOTS, so casting between the two keeps the unit.
    /// </summary>
    public enum DOSAGE_UNIT
    {
        KG = 0,
        LITER = 1,
        GRAMM = 2,
        TON = 3,
        POUND = 4,
        GALLON = 5,
        MILLI_LITER = 6,
        FL_OZ = 7,
        QUART, // used by 086_SelratiaServicesLegacy
        // used by 132_SelratiaServices
        LYCRA_DROPS, MG, TABLETS, UL, Unit,
        // used by 122_SelratiaServicesLegacy
        OUNCE, VOLUMETRIC,
        WEIGHT, // used by 197_Selratia
        NONE, // used by 247_SelratiaDispenserDriver (a balance unit that maps to none)
        LB_TO_OZ, // used by 159_Selratia (a pound can whose amounts are shown in ounces; the tinting screen scales its prefilled amount)
    }
}
