/*
 * Viscosity units whose explicit values start at 1, so default(ViscosityUnitEnum), which is 0,
 * names no unit.
 */
namespace Selratia.ScientificEngine.WebAPI.Contracts;
/// <summary>
/// Represents the viscosity unit.
/// </summary>
public enum ViscosityUnitEnum
{
#pragma warning disable CS1591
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
    /// These continue from Zahn_Cup_Signature_5 (14): Sk1 is 15, and so on to Pascal at 27.
    /// </summary>
    Sk1, Sk2, Sk3, Sk4, Sk5, Sk6, FordDIN4, FordDIN5, FordDIN6, FordDIN8, KrebsDin53211, Din1342, Pascal,
#pragma warning restore CS1591
    /// <summary>
    /// These continue at 28 with SecDin6 and end with SecZahn7 at 38.
    /// </summary>
    SecDin6, SecFlowCup4, SecFlowCup6, SecFord3, SecFord5, SecZahn1, SecZahn3, SecZahn4, SecZahn5, SecZahn6, SecZahn7,
}
