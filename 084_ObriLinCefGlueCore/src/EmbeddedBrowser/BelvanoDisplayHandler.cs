/*
 * Copies browser console output into the application logger when console logging is configured.
 * Fatal and Error map to Error, and other severities map to their matching level. The base
 * handler's result is returned in every case.
 */
using ObriLin.Core.Logging;
using Xilium.CefGlue;

namespace ObriLin.CefGlue.Core.EmbeddedBrowser;

internal class BelvanoDisplayHandler : CefDisplayHandler
{
	private EmbeddedCefBrowserCore owner = null;
	private IRamphastosLogger logger = RamphastosLogging.GetLogger(typeof(BelvanoDisplayHandler));

	public BelvanoDisplayHandler(EmbeddedCefBrowserCore owner)
	{
		if (owner == null)
			throw new ArgumentNullException(nameof(owner));

		this.owner = owner;
	}

	protected override bool OnConsoleMessage(CefBrowser browser, CefLogSeverity level, string message, string source,
	                                         int line)
	{
		if (!RamphastosCefGlueConfig.LogBrowserConsole)
		{
			return base.OnConsoleMessage(browser, level, message, source, line);
		}

		// Errors are always logged, while lower severities are formatted only when their log level
		// is enabled. Any other severity is not logged.
		if (level is CefLogSeverity.Fatal or CefLogSeverity.Error)
		{
			logger.Error(BuildLogMessage(message, source, line));
		}
		else if (level == CefLogSeverity.Warning && logger.IsWarnEnabled())
		{
			logger.Warn(BuildLogMessage(message, source, line));
		}
		else if (level == CefLogSeverity.Info && logger.IsInfoEnabled())
		{
			logger.Info(BuildLogMessage(message, source, line));
		}
		else if (level == CefLogSeverity.Debug && logger.IsDebugEnabled())
		{
			logger.Debug(BuildLogMessage(message, source, line));
		}

		return base.OnConsoleMessage(browser, level, message, source, line);
	}


	private string BuildLogMessage(string message, string source, int line)
	{
		return $"{source}:{line} {message}";
	}
}
