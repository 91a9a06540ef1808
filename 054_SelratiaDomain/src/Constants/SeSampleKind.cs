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
    // used by 066_SelratiaComputation: R..ST is the range of kinds its colour depth methods accept
    R, Paint, Mesh, MeshWithLowerGloss, ST,
    // used by 132_SelratiaServices
    Single, Standard,
    // used by 149_SelratiaUI
    Sheet,
}
