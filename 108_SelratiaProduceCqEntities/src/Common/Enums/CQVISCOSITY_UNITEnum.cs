/*
 * Viscosity units; mPas to Zahn_Cup_Signature_5 hold 1 to 14, the same as
 * Result.Enums.CQViscosityUnitEnum.
 */
#region Using Directives

using Selratia.CustomProperties.Abstractions;

#endregion

namespace Selratia.Produce.Cq.Entities.Common.Enums
{

    public enum CQVISCOSITY_UNITEnum
    {
        mPas = 1,
        Ford_Cup_4 = 2,
        DIN_Cup_4 = 3,
        Zahn_Cup_2 = 4,
        Zahn_Cup_EZ_1 = 5,
        Zahn_Cup_EZ_2 = 6,
        Zahn_Cup_EZ_3 = 7,
        Zahn_Cup_EZ_4 = 8,
        Zahn_Cup_EZ_5 = 9,
        Zahn_Cup_Signature_1 = 10,
        Zahn_Cup_Signature_2 = 11,
        Zahn_Cup_Signature_3 = 12,
        Zahn_Cup_Signature_4 = 13,
        Zahn_Cup_Signature_5 = 14,
        /// <summary>
        /// Counting on from 14, AU_at_70F_g_1_faz is 15 and CustomZahnCup6 is 39; Undefined is then
        /// set back to 0.
        /// </summary>
        AU_at_70F_g_1_faz, AU_at_70F_g_0_66_faz, AU_at_70F_g_0_75_faz, KU_at_25C_PaS, AU_at_70F_g_1_075_faz, GU_at_25C, AU_at_65F_g_1_faz, FI, MPa_1_5_S, mPa_1_5_S, EnumTVP_LIQUID_ADDITION_KMP, EnumTVP_LIQUID_ADDITION_Oz_in, CPoise, CSt, ZahnCup1, ZahnCup3, ZahnCup4, ZahnCup5, ZahnCup6, CustomZahnCup1, CustomZahnCup2, CustomZahnCup3, CustomZahnCup4, CustomZahnCup5, CustomZahnCup6, Undefined = 0, // values the Cq exchange mappers convert
        /// <summary>
        /// The explicit base matters: after Undefined = 0 the next implicit value would be 1, the
        /// same as mPas; here SEC_DIN_6 is 40 and SEC_ZAHN_7 is 45.
        /// </summary>
        SEC_DIN_6 = CustomZahnCup6 + 1, SEC_FLOW_CUP_4, SEC_FLOW_CUP_6, SEC_FORD_3, SEC_FORD_5, SEC_ZAHN_7,
    }

}
