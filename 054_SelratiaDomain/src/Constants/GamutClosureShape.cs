namespace Selratia.Domain.Constants;

/// <summary>
/// Outer shape the gamut search starts from: a cylinder of constant chroma over the whole
/// lightness range, or a spindle whose chroma narrows to zero at black and white.
/// </summary>
public enum GamutClosureShape
{
    CylinderShape = 0,
    SpindleShape = 1
}
