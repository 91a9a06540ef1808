namespace Konicaminolta;

/// <summary>Stand-in for the SDK's UV condition (full UV, UV cut filters and their variants).</summary>
public enum MeasCondUv
{
    None,
    Uv100,
    UvCut400,
    UvCut420,
    UvCut400N,
    UvCut400L,
    UvCut420N,
    UvCut420L,
    Uv100Cut400,
    Uv100Cut420,
    Uv100Cut400N,
    Uv100Cut400L,
    Uv100Cut420N,
    Uv100Cut420L,
    UvCut400Low,
    UvCut420Low,
    Uv100Cut400Low,
    Uv100Cut420Low,

    // The CM-26/25 SDK's UV setting: UV included or not, and its default.
    EXISTENCE,
    NO_EXISTENCE,
    MEAS_COND_UV_NORMAL
}
