/*
 * Sends spectrometer log calls to a log4net logger named after this class. Once SetDriverId has
 * been given a non-null id, every message is prefixed with that id in parentheses. Before that, or
 * after a null id, messages pass through unchanged.
 */
using System;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
using log4net;

namespace Selratia.Startup.Main.Spectrometer;

public class ColibriSpectrometerLogger : ISpectrometerLogger

{
    private readonly ILog logger = LogManager.GetLogger(typeof(ColibriSpectrometerLogger));
    private string driverId;

    public void SetDriverId(string id)
    {
        driverId = id;
    }

    /// <summary>
    /// Example: with driverId "D1", the message "Ready" becomes "(D1) Ready".
    /// </summary>
    private string AppendDriverId(string message)
    {
        if (driverId != null)
        {
            return "(" + driverId + ") " + message;
        }

        return message;
    }

    public void LogInformation(string message, params object[] args)
    {
        // The prefix is joined before formatting, so args still fill the placeholders of the
        // original message text.
        logger.InfoFormat(AppendDriverId(message), args);
    }

    public void LogDebug(string message, params object[] args)
    {
        logger.DebugFormat(AppendDriverId(message), args);
    }

    public void LogDebug(Exception exception, string message)
    {
        logger.ErrorFormat(AppendDriverId(message), exception);
    }

    public void LogWarning(string message, params object[] args)
    {
        logger.WarnFormat(AppendDriverId(message), args);
    }

    public void LogError(string message, params object[] args)
    {
        logger.ErrorFormat(AppendDriverId(message), args);
    }

    public void LogError(Exception exception, string message)
    {
        logger.ErrorFormat(AppendDriverId(message), exception);
    }

    /// <summary>
    /// Lets callers skip building debug messages when log4net has debug output turned off.
    /// </summary>
    public bool IsDebugLogLevelEnabled()
    {
        return logger.IsDebugEnabled;
    }
}
