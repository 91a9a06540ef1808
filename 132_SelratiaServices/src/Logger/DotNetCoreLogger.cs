/*
 * Adapts the Microsoft.Extensions.Logging ILogger interface to the application's logger singleton,
 * so framework components log through that same singleton. Log and IsEnabled use one level
 * mapping: Trace and Debug go to Debug, Information and None to Info, Warning to Warn, Error to
 * Error and Critical to Fatal. Any other value throws.
 */
namespace Selratia.Services.Logger;

using Selratia.Domain.Interfaces.Services;
using Microsoft.Extensions.Logging;

public class DotNetCoreLogger : ILogger
{
	private readonly IColibriLoggerSingleton colibriLogger;

	public DotNetCoreLogger(IColibriLoggerSingleton colibriLogger)
	{
		this.colibriLogger = colibriLogger;
	}

	/// <summary>
	/// The state object itself is passed as the message; the formatter and eventId are not used, so
	/// the output text depends on how the singleton renders that object.
	/// </summary>
	public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
	{
		switch (logLevel)
		{
			case LogLevel.Trace:
			case LogLevel.Debug:
				this.colibriLogger.Debug(state, exception);
				break;
			case LogLevel.Information:
			case LogLevel.None:
				this.colibriLogger.Info(state, exception);
				break;
			case LogLevel.Warning:
				this.colibriLogger.Warn(state, exception);
				break;
			case LogLevel.Error:
				this.colibriLogger.Error(state, exception);
				break;
			case LogLevel.Critical:
				this.colibriLogger.Fatal(state, exception);
				break;
			default:
				throw new ArgumentOutOfRangeException(nameof(logLevel), logLevel, null);
		}
	}

	public bool IsEnabled(LogLevel logLevel)
	{
		switch (logLevel)
		{
			case LogLevel.Trace:
			case LogLevel.Debug:
				return this.colibriLogger.IsDebugEnabled;
			case LogLevel.Information:
			case LogLevel.None:
				return this.colibriLogger.IsInfoEnabled;
			case LogLevel.Warning:
				return this.colibriLogger.IsWarnEnabled;
			case LogLevel.Error:
				return this.colibriLogger.IsErrorEnabled;
			case LogLevel.Critical:
				return this.colibriLogger.IsFatalEnabled;
			default:
				throw new ArgumentOutOfRangeException(nameof(logLevel), logLevel, null);
		}
	}

	/// <summary>
	/// Scopes are accepted but carry no data, and the returned object does nothing when disposed.
	/// </summary>
	public IDisposable BeginScope<TState>(TState state) => new Scope();

	private class Scope : IDisposable
	{
		public void Dispose()
		{
			// Nothing to do.
		}
	}
}

/// <summary>
/// Generic form that satisfies requests for ILogger&lt;T&gt;; the type argument T does not change
/// behaviour.
/// </summary>
public class DotNetCoreLogger<T> : DotNetCoreLogger, ILogger<T>
{
	public DotNetCoreLogger(IColibriLoggerSingleton colibriLogger) : base(colibriLogger)
	{
	}
}
