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
        QUART,
        LYCRA_DROPS, MG, TABLETS, UL, Unit,
        OUNCE, VOLUMETRIC,
        WEIGHT,
        NONE, // A balance unit that maps to none
        LB_TO_OZ, // A pound can whose amounts are shown in ounces; the tinting screen scales its prefilled amount
    }
}
