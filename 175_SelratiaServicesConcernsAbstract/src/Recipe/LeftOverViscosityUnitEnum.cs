namespace Selratia.Services.Concerns.Abstractions.DTOs.Recipe;

/// <summary>
/// Represents the unit of measurement for viscosity.
/// </summary>
public enum LeftoverViscosityUnitEnum
{
    /// <summary>
    /// Millipascal-seconds (mPa·s), a standard unit of viscosity in the metric system.
    /// </summary>
    mPas = 1,

    /// <summary>
    /// Ford Cup 4.
    /// </summary>
    Ford_Cup_4,

    /// <summary>
    /// DIN Cup 4.
    /// </summary>
    DIN_Cup_4,

    /// <summary>
    /// Zahn Cup 2.
    /// </summary>
    Zahn_Cup_2,

    /// <summary>
    /// Zahn Cup EZ 1.
    /// </summary>
    Zahn_Cup_EZ_1,

    /// <summary>
    /// Zahn Cup EZ 2.
    /// </summary>
    Zahn_Cup_EZ_2,

    /// <summary>
    /// Zahn Cup EZ 3.
    /// </summary>
    Zahn_Cup_EZ_3,

    /// <summary>
    /// Zahn Cup EZ 4.
    /// </summary>
    Zahn_Cup_EZ_4,

    /// <summary>
    /// Zahn Cup EZ 5.
    /// </summary>
    Zahn_Cup_EZ_5,

    /// <summary>
    /// Zahn Cup Signature 1.
    /// </summary>
    Zahn_Cup_Signature_1,

    /// <summary>
    /// Zahn Cup Signature 2.
    /// </summary>
    Zahn_Cup_Signature_2,

    /// <summary>
    /// Zahn Cup Signature 3.
    /// </summary>
    Zahn_Cup_Signature_3,

    /// <summary>
    /// Zahn Cup Signature 4.
    /// </summary>
    Zahn_Cup_Signature_4,

    /// <summary>
    /// Zahn Cup Signature 5.
    /// </summary>
    Zahn_Cup_Signature_5,
    CST, DIN_53214_SEC, DIN_EN_ISO_2431_SEC, ISO2431_3_SEC, ISO2431_4_SEC, ISO5_SEC, ISO6_SEC, PAS, PAS_M, PAS_S, POISE,
}
