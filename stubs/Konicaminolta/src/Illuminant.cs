namespace Konicaminolta;

/// <summary>Stand-in for the SDK's illuminant of a stored target.</summary>
public enum Illuminant
{
    A,
    C,
    D50,
    D65,
    F2,
    F7,
    F11
}
