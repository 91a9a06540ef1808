namespace Selratia.Spectrometer.Abstractions.OnTheWayOut.Interfaces;

/// <summary>
/// Provides API for spectrometers that needs a preparation
/// step before they perform a measurement (e.g. adjusting
/// gain parameters, relocating its vertical lifting etc.).
/// </summary>
public interface ISpectroNeedingPreparationStepBeforeMeasurement
{
    /// <summary>
    /// Prepares the device to continue with a measurement on a white reference.
    /// Must be called each time the white reference needs to be reevaluated
    /// (usually each time a batch is measured).
    /// </summary>
    void PrepareForOverWhiteMeasurement();

    /// <summary>
    /// Method that prepares the device for a measurement on a black reference.
    /// Does only need to be called for such device that need a spacer to do a black
    /// reference calibration. Pending, intricate instruments, require this method
    /// call, instead of calling the MeasureBlack method.
    /// </summary>
    void PrepareForOverBlackMeasurement();
}
