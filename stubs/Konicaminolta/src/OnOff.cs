namespace Konicaminolta;

/// <summary>Stand-in for the SDK's on/off switch value (trigger mode, finder, ...).</summary>
public enum OnOff
{
    OFF,
    ON
}
