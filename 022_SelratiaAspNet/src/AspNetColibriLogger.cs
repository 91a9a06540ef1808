/*
 * Adapts the Selratia logger interface to Microsoft.Extensions.Logging by forwarding each call to
 * an injected ILogger. Debug, Info, Warn, Error and Fatal map to Debug, Information, Warning,
 * Error and Critical, both for writing entries and for the Is...Enabled checks. Plain message
 * overloads pass the text as the message, with the exception placed first where one is given.
 */
using System;
using System.Runtime.CompilerServices;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Interfaces;
using Microsoft.Extensions.Logging;

namespace Selratia.AspNet {
  public class AspNetColibriLogger : IColibriLoggerSingleton {
    
    public AspNetColibriLogger(ILogger<AspNetColibriLogger> logger) {
      this.logger = logger;
    }

    public void Debug(object message) {
      // The as cast makes any message that is not a string, such as a number or a custom object,
      // arrive as null rather than as its ToString text.
      logger.LogDebug(message as string);
    }

    public void Debug(object message, Exception exception) {
      logger.LogDebug(exception, message as string);
    }

    public void DebugFormat(IFormatProvider formatProvider, string format, params object[] args) {
      throw new NotImplementedException();
    }

    public void DebugFormat(string format, params object[] args) {
      // The format goes in as a logging message template, so placeholders are filled from args by
      // position: a format of "Loaded {0} rows" with args 5 logs "Loaded 5 rows".
      logger.LogDebug(format, args);
    }

    public void Error(object message) {
      logger.LogError(message as string);
    }

    public void Error(object message, Exception exception) {
      logger.LogError(exception, message as string);
    }

    public void ErrorFormat(IFormatProvider formatProvider, string format, params object[] args) {
      throw new NotImplementedException();
    }

    public void ErrorFormat(string format, params object[] args) {
      logger.LogError(format, args);
    }

    public void Fatal(object message) {
      logger.LogCritical(message as string);
    }

    public void Fatal(object message, Exception exception) {
      logger.LogCritical(exception, message as string);
    }

    public void FatalFormat(IFormatProvider formatProvider, string format, params object[] args) {
      throw new NotImplementedException();
    }

    public void FatalFormat(string format, params object[] args) {
      logger.LogCritical(format, args);
    }

    public void Info(object message) {
      logger.LogInformation(message as string);
    }

    public void Info(object message, Exception exception) {
      logger.LogInformation(exception, message as string);
    }

    public void InfoFormat(IFormatProvider formatProvider, string format, params object[] args) {
      throw new NotImplementedException();
    }

    public void InfoFormat(string format, params object[] args) {
      logger.LogInformation(format, args);
    }

    public void Warn(object message) {
      logger.LogWarning(message as string);
    }

    public void Warn(object message, Exception exception) {
      logger.LogWarning(exception, message as string);
    }

    public void WarnFormat(IFormatProvider formatProvider, string format, params object[] args) {
      throw new NotImplementedException();
    }

    public void WarnFormat(string format, params object[] args) {
      logger.LogWarning(format, args);
    }

    /// <summary>
    /// ToString carries the exception type, message, stack trace and inner exceptions, all logged
    /// at Error level as a single message.
    /// </summary>
    public void LogException(Exception e) {
      logger.LogError(e.ToString());
    }

    public bool IsDebugEnabled {
      get {
        return logger.IsEnabled(LogLevel.Debug);
      }
    }

    public bool IsErrorEnabled {
      get {
        return logger.IsEnabled(LogLevel.Error);
      }
    }

    /// <summary>
    /// Fatal maps to Critical, matching the Fatal methods above.
    /// </summary>
    public bool IsFatalEnabled {
      get {
        return logger.IsEnabled(LogLevel.Critical);
      }
    }

    public bool IsInfoEnabled {
      get {
        return logger.IsEnabled(LogLevel.Information);
      }
    }

    public bool IsWarnEnabled {
      get {
        return logger.IsEnabled(LogLevel.Warning);
      }
    }

    /// <summary>
    /// Holds the ILogger&lt;AspNetColibriLogger&gt; from the constructor, so entries use this
    /// class's full name as their category.
    /// </summary>
    private readonly ILogger logger;
  }

}
