/*
 * Gives the driver code under test a spectrometer logger whose every call, including setting the
 * driver id, returns without doing anything, so nothing is written anywhere.
 */
namespace Enterprise.Tests
{
    using System;
    using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;

    /// <summary>
    /// The drivers' logger, which the desktop's start binds; the driver tests log nothing.
    /// </summary>
    internal sealed class SilentSpectrometerLogger : ISpectrometerLogger
    {
        public void SetDriverId(string id) { }
        public void LogInformation(string message, params object[] args) { }
        public void LogDebug(string message, params object[] args) { }
        public void LogDebug(Exception exception, string message) { }
        public void LogWarning(string message, params object[] args) { }
        public void LogError(string message, params object[] args) { }
        public void LogError(Exception exception, string message) { }
        /// <summary>
        /// Reporting debug as disabled lets callers that check this first skip building their debug
        /// messages.
        /// </summary>
        public bool IsDebugLogLevelEnabled() => false;
    }
}
