namespace Selratia.Spectrometer.Abstractions.OnTheWayOut.Constants;

/// <summary>
/// Capabilities of the SpecularGeometry.
/// </summary>
public enum SpecularCapability : short
{
    /// <summary>
    /// If included, instrument supports SCI
    /// </summary>
    Sci,

    /// <summary>
    /// If included, instrument supports SCE
    /// </summary>
    Sce,

    /// <summary>
    /// If included, instrument supports SCI and SCE
    /// </summary>
    SciSce, 

    SpecularExcluded, SpecularIncluded, SpecularMiddle
}
