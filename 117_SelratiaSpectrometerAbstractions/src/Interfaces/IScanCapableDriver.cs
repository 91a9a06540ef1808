namespace Selratia.Spectrometer.Abstractions.OnTheWayOut.Interfaces;

/// <summary>
/// Interface for sensors that is capable of measuring while physically moving:
/// e.g. streaming line-sensors are capable of measuring while moving without any
/// state change in the measurement method call (MeasureJob)
/// Such device needs to adapt the spectroDataObject to reflect
/// the patch shape when called i.e. rectangle-shaped line sensing patch
/// </summary>
/// <remarks>
/// Client shall use this interface to provide a setter for patch height,
/// patch width, pitch width etc.
/// Client provides control logic to take the correct number of line.
/// </remarks>
/// <versionHistory>
/// <version number="5.9.6">
/// Added to support live measurement in Colibri itself.
/// </version>
/// </versionHistory>
public interface IScanCapableDriver
{
    /// <summary>
    /// Checks the current mode if a scan process is currently in progress.
    /// </summary>
    /// <returns></returns>
    bool IsScanModeActive();
}
