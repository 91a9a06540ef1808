namespace Selratia.Domain.Constants;

/// <summary>
/// Different thickness types support ink and material film thickness in artificial ink film thickness units (e.g. μm):
/// </summary>
public enum ThicknessDefinitionModeEnum
{
    /// <summary>
    /// Absolute in artificial film thickness ICT (Ink Coating Thickness). Is used for measured patch thickness in thickness calibration patches).
    /// ICT are directly converted into real- or LFT-thickness via the thickness calibration and can then be converted into CT or CFT.
    /// </summary>
    Absolute = 0,

    /// <summary>
    /// Relative in artificial film thickness ICT (Ink Coating Thickness). Is used as target thickness for the algorithms where an ink film thickness can be freely defined in the search sample (CFT range in method 0, or VFT or LFT in method 1).
    /// ICT are directly converted into real- or LFT-thickness via the thickness calibration and can then be converted into CT or CFT.
    /// </summary>
    Relative = 1,
    Automatic = 2,
}
