namespace Selratia.Domain.Constants;

public enum SAMPLE_TECHNOLOGY
{
    /// <summary>
    /// Acrylic basis with a paint technology
    /// </summary>
    Diffuse_scatterer = 1,

    /// <summary>
    /// Values are sparse codes; 2, 4 and 6 are never used.
    /// </summary>
    UncoatedPaper = 3,
    Metal_mirror = 5,
    Transparent = 7,

    /// <summary>
    /// Pigment ink on a substrate
    /// </summary>
    Diffuse_scattering = 8,

    /// <summary>
    /// Metal flake ink with a binder
    /// </summary>
    Metallic_scattering = 9,
    None, Black, Offset, Metallic, Speed, NoSubstrate, // values the Cq exchange mappers convert
    Rgb,
    OPV, ABSORPTION_METERS, PROCESS, FOUR_COLOR, WHITE, SPOT, SPOT_HEXACHROME,
}
