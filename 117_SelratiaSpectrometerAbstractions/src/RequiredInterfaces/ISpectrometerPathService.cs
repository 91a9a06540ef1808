namespace Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;

/// <summary>
/// Provides path of the application.
/// </summary>
public interface ISpectrometerPathService
{
    /// <summary>
    /// Gets the full path of a configuration file for the given instrument.
    /// </summary>
    /// <param name="instrumentId">Id of the instrument.</param>
    /// <returns>Configuration filename with its full path.</returns>
    string GetConfigFileFullFileName(string instrumentId);

    /// <summary>
    /// Gets the full path of configuration.
    /// </summary>
    /// <returns>Configuration path.</returns>
    string GetConfigurationPath();

    /// <summary>
    /// Gets the full path of the running spectrometer framework based integration/driver.
    /// </summary>
    /// <returns>Spectrometer driver full path.</returns>
    string GetDriverPath();
}
