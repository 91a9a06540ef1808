/*
 * Synchronous read-only property that reports whether the driver needs calibration.
 */
namespace Selratia.Spectrometer.Legacy.Abstractions;

public interface ISpectroDriverNeedsCalibrationSync
{
    bool NeedsCalibration { get; }
}
