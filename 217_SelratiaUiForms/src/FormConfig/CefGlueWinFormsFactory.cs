/*
 * Creates every browser-hosted form and prepares the CEF runtime they share. The static
 * constructor applies the Ramphastos and CefGlue configurations. It then sets the CEF log file,
 * cache path and log severity, taken from the app setting cefLogSeverity or else tracked from the
 * application log level. CreateForm starts the runtime at most once under a lock and optionally
 * initializes the window model. It then returns a RamphastosCefForm around that model. At
 * application exit the runtime is shut down, and a one-shot timer kills the process if ten seconds
 * pass first.
 */
using Selratia.Biz.Diagnostics.Windows;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.WinForms.Services;
using Selratia.Domain.WinForms.Windows;
using Selratia.Framework.Interfaces;
using System.Diagnostics;
using System.IO;
using System.Collections.Generic;
using System.Configuration;
using System.Threading;
using Selratia.Ui.RamphConfig;
using System;
using Selratia.Ui.Forms.Config;
using ObriLin.Core;
using ObriLin.Core.ApplicationModel;
using ObriLin.CefGlue.Core;
using ObriLin.CefGlue.Core.Config;
using ObriLin.CefGlue.WinForms;
using ObriLin.CefGlue.WinForms.EmbeddedBrowser;
using System.Windows.Forms;

namespace Selratia.Ui.Forms.FormConfig
{
    public static class CefGlueWinFormsFactory
    {
        #region Private Static Fields

        /// <summary>
        /// A static field initializer, so it is set before the static constructor body runs and is
        /// usable in its catch block.
        /// </summary>
        private static readonly IColibriLogger Log = ObjectFactory.CreateLogger(typeof(CefGlueWinFormsFactory));

        #endregion

        #region Private Fields

        /// <summary>
        /// Cached so the LogLevelChanged handler is subscribed once, even if InitializeLogger runs
        /// again.
        /// </summary>
        private static LoggerHelper? loggerHelper;

        #endregion

        #region Private Static Methods

        private static void EnsureCefRuntimeStarted()
        {
            // The lock plus flag makes concurrent first calls load the runtime once. The flag is
            // set before the try, so a failed load is logged and not attempted again.
            lock (CefRuntimeStartUpLock)
            {
                if (cefRuntimeStarted)
                {
                    return;
                }

                cefRuntimeStarted = true;
                try
                {
                    var cefGlueApplication = new CefApplicationWinForms();

                    var commandLines = new List<string>();

                    if (RamphastosCefGlueConfig.EnableRemoteDebugging)
                    {
                        // With remote debugging on, the CEF command line allows DevTools
                        // connections from localhost on the configured port.
                        string param = $"--remote-allow-origins=http://localhost:{RamphastosCefGlueConfig.RemoteDebuggingPort}";
                        commandLines.Add(param);
                    }

                    cefGlueApplication.Load(commandLines.ToArray());
                    
                    Application.ApplicationExit += (_, _) =>
                    {
                        // The timer fires once after 10 seconds, since its period is infinite, and
                        // kills the process if Shutdown has not returned. The local only keeps the
                        // timer referenced during this handler.
                        var timer = new System.Threading.Timer(ForceStop, null, TimeSpan.FromSeconds(10), TimeSpan.FromMilliseconds(Timeout.Infinite));
                        cefGlueApplication.Shutdown(true);
                    };
                }
                catch (Exception e)
                {
                    Log.Error(e);
                }
            }
        }

	/// <summary>
	/// Kills the current process at once, skipping any remaining shutdown work.
	/// </summary>
	private static void ForceStop(object? state)
        {
		Process.GetCurrentProcess().Kill();
	}

        private static void InitializeLogger()
        {
            var logFilePath = GetLogFilePath();

            // The previous CEF log is deleted so each run starts with a fresh file; a failed
            // delete is printed to the console and does not stop startup.
            if (File.Exists(logFilePath))
            {
                try
                {
                    File.Delete(logFilePath);
                }
                catch (Exception e)
                {
                    Console.WriteLine("Could not delete log-file for CEFGlue: " + e);
                }
            }

            string? cefLogSeverity = ConfigurationManager.AppSettings["cefLogSeverity"];
            if (cefLogSeverity != null)
            {
                //CEF loglevel can also be set in app config, and in this case it has precedence over Colibri loglevel
                SetLogLevelFromAppConfigValue(cefLogSeverity);
            }
            else
            {
                if (loggerHelper == null)
                {
                    // If the resolved helper is not a LoggerHelper, the exception thrown below
                    // ends InitializeLogger, and the static constructor logs it.
                    loggerHelper = ObjectFactory.Create<ILoggerHelper>() as LoggerHelper;
                    if (loggerHelper != null)
                    {
                        loggerHelper.LogLevelChanged += UpdateLogLevel;
                    }
                    else
                    {
                        throw new NullReferenceException("LoggerHelper was null");
                    }
                }

                if (loggerHelper != null)
                {
                    // Applies the current level right away; later changes arrive through
                    // LogLevelChanged.
                    UpdateLogLevel(loggerHelper.CurrentLogLevel);
                }
            }

            // Set on every path, including when the level came from the app setting.
            RamphastosCefGlueConfig.CefLogFile = logFilePath;
            RamphastosCefGlueConfig.CefCachePath = GetCachePath();
        }
        
        private static string GetCachePath()
        {
            var configPath = ColibriPaths.Instance.ConfigurationPath;
            // The cache folder sits under the configuration path, for example ConfigurationPath
            // followed by \colibri_cef_cache.
            return configPath + "\\colibri_cef_cache";
        }

        private static string GetLogFilePath()
        {
            return GetLogPath() + "\\colibri_cef_log.txt";
        }

        private static string GetLogPath()
        {
            // A configured override wins; otherwise the log lives in the user configuration path.
            if (RamphastosCefGlueConfiguration.LogPathOverride != null)
            {
                return RamphastosCefGlueConfiguration.LogPathOverride;
            }

            //Only use machine user LocalAppData path for all users, because the cef cache is not guaranteed to work when user is roaming.
            //https://bitbucket.org/chromiumembedded/cef/issues/2945/cef-empty-dir-in-root_cache_path-while
            return ColibriPaths.Instance.UserConfigurationPath;
        }

        #endregion

        #region Public Static Methods

        /// <summary>
        /// Starts the CEF runtime before the form exists. Passing doInitialize as false leaves
        /// DoInitialize to the caller, as ClassicMainFormFactory does after setting its view model.
        /// </summary>
        public static Form CreateForm(RamphastosWindowModel applicationModel, bool doInitialize = true)
        {
            EnsureCefRuntimeStarted();

            if (doInitialize)
            {
                applicationModel.DoInitialize();
            }

            var form = new RamphastosCefForm(applicationModel);

            return form;
        }

        /// <summary>
        /// Maps application log levels onto CEF severities. All and Debug both become Verbose,
        /// Fatal becomes Error, and any value not listed becomes Disable.
        /// </summary>
        private static void UpdateLogLevel(SelratiaLogLevel newLogLevel)
        {
            if (newLogLevel == SelratiaLogLevel.All)
            {
                RamphastosCefGlueConfig.CefLogSeverity = LogSeverity.Verbose;
            }
            else if (newLogLevel == SelratiaLogLevel.Debug)
            {
                RamphastosCefGlueConfig.CefLogSeverity = LogSeverity.Verbose;
            }
            else if (newLogLevel == SelratiaLogLevel.Info)
            {
                RamphastosCefGlueConfig.CefLogSeverity = LogSeverity.Info;
            }
            else if (newLogLevel == SelratiaLogLevel.Warn)
            {
                RamphastosCefGlueConfig.CefLogSeverity = LogSeverity.Warning;
            }
            else if (newLogLevel == SelratiaLogLevel.Error)
            {
                RamphastosCefGlueConfig.CefLogSeverity = LogSeverity.Error;
            }
            else if (newLogLevel == SelratiaLogLevel.Fatal)
            {
                RamphastosCefGlueConfig.CefLogSeverity = LogSeverity.Error;
            }
            else
            {
                RamphastosCefGlueConfig.CefLogSeverity = LogSeverity.Disable;
            }
        }

        #endregion

        #region Private Fields

        /// <summary>
        /// Guarded by CefRuntimeStartUpLock; once true, EnsureCefRuntimeStarted returns at once.
        /// </summary>
        private static bool cefRuntimeStarted;
        private static readonly object CefRuntimeStartUpLock = new();

        #endregion

        #region Private Static Methods

        private static void SetLogLevelFromAppConfigValue(string newLogLevel)
        {
            // Lower-cased so matching ignores case. For example, "Warning" maps to Warning, and an
            // unlisted value such as "debug" maps to Disable.
            newLogLevel = newLogLevel.ToLower();
            LogSeverity logLevel;

            switch (newLogLevel)
            {
                case "default":
                    logLevel = LogSeverity.Default;
                    break;
                case "verbose":
                    logLevel = LogSeverity.Verbose;
                    break;
                case "info":
                    logLevel = LogSeverity.Info;
                    break;
                case "warning":
                    logLevel = LogSeverity.Warning;
                    break;
                case "error":
                    logLevel = LogSeverity.Error;
                    break;
                default:
                    logLevel = LogSeverity.Disable;
                    break;
            }

            RamphastosCefGlueConfig.CefLogSeverity = logLevel;
        }

        #endregion

        /// <summary>
        /// Any exception from configuration or logger setup is logged instead of rethrown, so type
        /// initialization does not fail and CreateForm stays usable with whatever settings were
        /// applied.
        /// </summary>
        static CefGlueWinFormsFactory()
        {
            try
            {
                RamphastosConfiguration.Apply();
                RamphastosCefGlueConfiguration.Apply();
                InitializeLogger();
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }
    }
}
