namespace Konicaminolta;

/// <summary>Stand-in for the SDK's kinds of measured data (spectra, gloss, sensor readings).</summary>
public enum MeasDataType
{
    SCI,
    SCE,
    WHITE_SCI,
    WHITE_SCE,
    TRANSMITTSNCE,
    TRANSMITTSNCL,
    GLOSS,
    SENSOR
}
