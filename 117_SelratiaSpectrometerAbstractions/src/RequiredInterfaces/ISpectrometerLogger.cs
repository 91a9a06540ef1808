using System;

namespace Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;

/// <summary>
/// Provides API for Spectrometer Logging related events.
/// </summary>
public interface ISpectrometerLogger
{
    /// <summary>
    /// Sets the driver id only when current driver id state is null.
    /// </summary>
    /// <param name="id">driver id.</param>
    void SetDriverId(string id);
    /// <summary>
    /// Args are formatting arguments for the message; an empty args array logs the message as
    /// given.
    /// </summary>
    void LogInformation(string message, params object[] args);
    void LogDebug(string message, params object[] args);
    /// <summary>
    /// The exception overloads take no format args, so the message is passed unformatted.
    /// </summary>
    void LogDebug(Exception exception, string message);
    void LogWarning(string message, params object[] args);
    void LogError(string message, params object[] args);
    /// <summary>
    /// Prefer this overload when an exception is available, so its details are kept.
    /// </summary>
    void LogError(Exception exception, string message);

    /// <summary>
    /// Determines whether the debug log level is enabled.
    /// </summary>
    bool IsDebugLogLevelEnabled();
}
