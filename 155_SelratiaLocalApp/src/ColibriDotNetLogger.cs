/*
 * Adapts Microsoft.Extensions.Logging calls onto an IColibriLoggerSingleton, so components that
 * ask for a typed ILogger write through the shared logger. Log turns the state into text with the
 * caller's formatter, escapes braces, and picks the wrapped method by level. IsEnabled uses the
 * same level mapping, so a check before logging reads the matching flag. Scopes are accepted but
 * carry no state.
 */
using Selratia.Domain.Interfaces.Services;
using Selratia.ImportExportTools.Infrastructure.Cxf;
using Selratia.ImportExportTools.Infrastructure.FluidDosingSystem;
using Selratia.ImportExportTools.Infrastructure.InkMaker;
using Selratia.ImportExportTools.Infrastructure.UniversalBatchingSystem;
using Selratia.Framework.Interfaces;

namespace Selratia.LocalApp;

using System;
using Microsoft.Extensions.Logging;
using Selratia.Auth.Adapters.Facades;
using Selratia.Auth.AspNetCore.Domain.Services;

/// <summary>
/// Implementing ILogger&lt;T&gt; for each listed type lets one class fill several generic logger
/// registrations, and all of them share the wrapped logger's level settings.
/// </summary>
public class ColibriDotNetLogger :
    ILogger<CxF3Reader>,
    ILogger<HttpRequestColibriPrincipalProvider>,
    ILogger<HttpRequestColibriPlatformProvider>,
    ILogger<UniversalBatchingSystemExporter>,
    ILogger<FluidDosingSystemExporter>,
    ILogger<InkMakerExporter>,
    ILogger<JwtTokenReader>

{
    private readonly IColibriLoggerSingleton logger;
    public ColibriDotNetLogger(IColibriLoggerSingleton logger)
    {
        this.logger = logger;
    }
    public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
    {
        // The message is fully formatted here and then passed as the format string, so any braces
        // in it are escaped before they reach the wrapped logger's formatting.
        String message = formatter(state, exception).Replace("{", "{{").Replace("}", "}}");
        switch (logLevel)
        {
            // The wrapped logger has no trace level, so Trace messages go to debug output along
            // with Debug.
            case LogLevel.Trace:
            case LogLevel.Debug:
                logger.DebugFormat(message);
                break;
            case LogLevel.Information:
                logger.InfoFormat(message);
                break;
            case LogLevel.Warning:
                logger.WarnFormat(message);
                break;
            case LogLevel.Error:
                logger.ErrorFormat(message);
                break;
            case LogLevel.Critical:
                logger.FatalFormat(message);
                break;
            // None is a valid level that writes nothing, not an error.
            case LogLevel.None:
                // Do nothing
                break;
            // Only a value outside the LogLevel enum gets here, for example a cast integer, and it
            // throws rather than being dropped.
            default:
                throw new ArgumentOutOfRangeException(nameof(logLevel), logLevel, null);
        }
    }

    /// <summary>
    /// Mirrors the mapping in Log: Trace reports the debug flag, and None is always reported as
    /// disabled.
    /// </summary>
    public bool IsEnabled(LogLevel logLevel)
    {
        switch (logLevel)
        {
            case LogLevel.Trace:
            case LogLevel.Debug:
                return logger.IsDebugEnabled;
            case LogLevel.Information:
                return logger.IsInfoEnabled;
            case LogLevel.Warning:
                return logger.IsWarnEnabled;
            case LogLevel.Error:
                return logger.IsErrorEnabled;
            case LogLevel.Critical:
                return logger.IsFatalEnabled;
            case LogLevel.None:
                return false;
            default:
                throw new ArgumentOutOfRangeException(nameof(logLevel), logLevel, null);
        }
    }

    /// <summary>
    /// Each call returns a new no-op disposable and ignores the state, so nothing is added to
    /// messages logged inside the scope.
    /// </summary>
    public IDisposable BeginScope<TState>(TState state)
    {
        return new Disposable();
    }

    private class Disposable : IDisposable
    {
        public void Dispose()
        {
            // Do nothing;
        }
    }
}
