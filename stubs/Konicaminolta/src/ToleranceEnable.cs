namespace Konicaminolta;

/// <summary>Stand-in for the SDK's state of one tolerance bound, as stored in <see cref="ToleranceParam"/>.</summary>
public enum ToleranceEnable
{
    Invalid = 0,
    Valid = 1
}
