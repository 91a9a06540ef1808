/*
 * Lists viscosity units and measuring cups, with undefined as zero and the next fourteen members
 * numbered explicitly.
 */
namespace Selratia.Specify.Domain.Models.SampleAggregate;

public enum VISCOSITY_UNIT
{
   undefined = 0,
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
   /// Members from here on take implicit numbers counting up from 14, so AU_at_70F_g_1_faz is 15.
   /// Inserting or reordering any of them changes the number of every later member.
   /// </summary>
   AU_at_70F_g_1_faz, AU_at_70F_g_0_66_faz, AU_at_70F_g_0_75_faz, KU_at_25C_PaS, AU_at_70F_g_1_075_faz, GU_at_25C, AU_at_65F_g_1_faz, FI, MPa_1_5_S, mPa_1_5_S, EnumTVP_LIQUID_ADDITION_KMP, EnumTVP_LIQUID_ADDITION_Oz_in, cP, cSt, ZahnCup1, ZahnCup3, ZahnCup4, ZahnCup5, ZahnCup6, CustomZahnCup1, CustomZahnCup2, CustomZahnCup3, CustomZahnCup4, CustomZahnCup5, CustomZahnCup6, // values the Cq exchange mappers convert
   Pas,
   DP,
   VISCOBALL, ENGLER_CARD, MAIN_ENGLER_CARD,
   SK1, SK2, SK3, SK4, SK5, SK6, FordDIN4, FordDIN5, FordDIN6, FordDIN8, KREBS_DIN53211, DIN1342, KNOEPNER,
   DIN_53214_SEC, DIN_EN_ISO_2431_SEC, ISO2431_3_SEC, ISO2431_4_SEC, ISO5_SEC, ISO6_SEC, PAS_M, PAS_S, POISE,
   COEPS, MEQ,
}
