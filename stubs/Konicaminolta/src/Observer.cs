namespace Konicaminolta;

/// <summary>Stand-in for the SDK's standard observer of a stored target (2 or 10 degrees).</summary>
public enum Observer
{
    TWO_DEGREE,
    TEN_DEGREE,
    DEG2 = TWO_DEGREE,
    DEG10 = TEN_DEGREE,
    _2 = TWO_DEGREE,
    _10 = TEN_DEGREE
}
