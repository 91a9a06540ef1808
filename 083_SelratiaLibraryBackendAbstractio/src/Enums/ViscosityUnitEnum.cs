/*
 * Viscosity units numbered from 1 upward in declaration order.
 */
namespace Selratia.Library.Backend.Abstractions.Enums;

public enum ViscosityUnitEnum
{
    /// <summary>
    /// Starting at 1 leaves no member for 0, so a default value matches no named unit.
    /// </summary>
    mPas=1,
    Ford_Cup_4,
    DIN_Cup_4,
    Zahn_Cup_2,
    Zahn_Cup_EZ_1,
    Zahn_Cup_EZ_2,
    Zahn_Cup_EZ_3,
    Zahn_Cup_EZ_4,
    Zahn_Cup_EZ_5,
    Zahn_Cup_Signature_1,
    Zahn_Cup_Signature_2,
    Zahn_Cup_Signature_3,
    Zahn_Cup_Signature_4,
    Zahn_Cup_Signature_5
}
