namespace Selratia.Icc.Abstractions.Enums;

/// <summary>
/// The ICC profiles that ship with the program (see IccProfileDefinition).
/// </summary>
public enum IccBuiltInProfile
{
    IsoCoatedV2300Eci,
    IsoCoatedV2Eci,
    IsoUncoatedYellowish,
    PsoCoated300NpScreenIso12647Eci,
    PsoCoatedNpScreenIso12647Eci,
    PsoLwcImprovedEci,
    PsoLwcStandardEci,
    PsoMfcPaperEci,
    PsoSnpPaperEci,
    PsoUncoatedIso12647Eci,
    PsoUncoatedNpScreenIso12647Eci,
    ScPaperEci,
    AdobeRgb1998,
    AppleRgb,
    BetaRgb,
    CieRgb,
    ColorMatchRgb,
    SrgbV4IccPreference,
    WideGamutRgb,
}
