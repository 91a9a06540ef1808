namespace Konicaminolta;

/// <summary>Stand-in for the SDK's state of a running measurement, as a poll reports it.</summary>
public enum MeasStatus
{
    Exit_Normal
}
