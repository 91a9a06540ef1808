namespace Selratia.Spectrometer.Abstractions.OnTheWayOut.Extensions;

/// <summary>
/// Calibration intervals a driver offers, each value the interval in hours.
/// </summary>
public enum CalibrationIntervalEnum
{
    Four = 4,
    Eight = 8,
    Twentyfour = 24
}
