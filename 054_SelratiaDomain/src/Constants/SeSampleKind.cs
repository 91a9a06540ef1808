namespace Selratia.Domain.Constants;

public enum SeSampleKind
{
    /// <summary>
    /// Opaque 0 is the default.
    /// </summary>
    Opaque = 0,
    TransparentInk = 1,
    Transmission = 2,
    Physical, Virtual, None, // values the Cq exchange mappers convert
    // R..ST is the range of kinds its colour depth methods accept
    R, Paint, Mesh, MeshWithLowerGloss, ST,
    Single, Standard,
    Sheet,
}
