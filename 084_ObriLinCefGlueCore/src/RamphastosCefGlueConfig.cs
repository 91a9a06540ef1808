/*
 * Holds process-wide CEF settings as static properties. The static constructor applies SetDefaults
 * and then may override LogBrowserConsole from the external configuration. Only the setters of
 * CefLogSeverity, CefLogFile and CefCachePath raise ConfigChanged, and only when the value
 * changes. They raise it before storing the new value. CefInternalLogSeverity translates the
 * library's LogSeverity into the CefGlue enum.
 */
using System;
using ObriLin.CefGlue.Core.Config;
using ObriLin.Core;
using ObriLin.Core.Configuration;
using ObriLin.Core.Logging;
using Xilium.CefGlue;

namespace ObriLin.CefGlue.Core
{
    public static class RamphastosCefGlueConfig
    {
        /// <summary>
        /// Static field initializers run in textual order before the static constructor body, so
        /// the logger exists when that constructor logs a failure.
        /// </summary>
        private static readonly IRamphastosLogger Logger = RamphastosLogging.GetLogger(typeof(RamphastosCefGlueConfig));

        /// <summary>
        /// Key looked up in RamphastosConfig.ExternalConfiguration; its value must pass
        /// Boolean.TryParse, e.g. "true" or "False".
        /// </summary>
        public const string ExternalConfigurationRamphastosCefGlueLogBrowserConsole = "RamphastosCefGlueLogBrowserConsole";

        /// <summary>
        /// Receives the changed property's name, e.g. "CefLogFile"; a handler that reads the
        /// property still sees the old value.
        /// </summary>
        public static event ConfigChangedHandler ConfigChanged;

        private static void OnConfigChanged(string configName)
        {
            // With no subscribers nothing is raised. During the static constructor's SetDefaults
            // call there can be none yet, since subscribing first runs that constructor.
            ConfigChanged?.Invoke(configName);
        }

        //Remote debugging
        private static bool enableRemoteDebugging;
        /// <summary>
        /// The static constructor assigns the same value again through SetDefaults.
        /// </summary>
        private static int remoteDebuggingPort = 3333;

        static RamphastosCefGlueConfig()
        {
            // Defaults come first so that the external settings loaded next can override them.
            SetDefaults();

            try
            {
                TryLoadExternalSettings();
            }
            catch (Exception ex)
            {
                // A failure leaves the defaults in place, and the type still initializes instead
                // of throwing TypeInitializationException.
                Logger.Error("Exception while trying to read external configuration", ex);
            }
        }

        private static void TryLoadExternalSettings()
        {
            //Read LogConsoleMessageToConsole
            {
                string logConsoleString;
                bool logConsoleMessageToConsole;
                // A missing key or an unparseable value leaves LogBrowserConsole at false from
                // SetDefaults.
                if (RamphastosConfig.ExternalConfiguration.TryGetValue(ExternalConfigurationRamphastosCefGlueLogBrowserConsole, out logConsoleString) &&
                    Boolean.TryParse(logConsoleString, out logConsoleMessageToConsole))
                {
                    LogBrowserConsole = logConsoleMessageToConsole;
                }
            }
        }

        /// <summary>
        /// Resets all configuration values to their defaults
        /// </summary>
        public static void SetDefaults()
        {
            // Each assignment goes through its setter. When this runs after startup, the three
            // logging and cache settings raise ConfigChanged if their values differ.
            // UseFullCefMessageLoop is not assigned here and keeps its current value.
            EnableRemoteDebugging = false;
            RemoteDebuggingPort = 3333;
            CrossDomainRequestStrategy = CrossDomainExceptionStrategy.FullAccess;
            CefLogSeverity = LogSeverity.Disable;
            CefLogFile = "cef_debug.log";
            CefCachePath = "./cefCache/";
            SingleProcess = false;
            AllowCrossDomainRequest = false;
            AllowPopup = false;
            LogFailingJavaScriptOnException = false;
            UseMultiThreadedMessageLoopOnWindows = true;
            NoSandbox = true;
            UseSubProcess = false;
            // A bare file name matching the current process bitness, with no directory.
            SubProcessPath = GetDefaultSubProcessPath();
            AllowManipulatePopupAuthority = false;
            AllowMailto = true;
            LogBrowserConsole = false;
            TrySetDpiAwareness = true;
        }

        /// <summary>
        /// Picks the executable matching this process's bitness, e.g.
        /// "ObriLin.CefGlue.SubProcess.x64.exe" in a 64-bit process.
        /// </summary>
        private static string GetDefaultSubProcessPath()
        {
            string subProcessPath = "ObriLin.CefGlue.SubProcess";

            if (Environment.Is64BitProcess)
            {
                subProcessPath += ".x64";
            }
            else
            {
                subProcessPath += ".x86";
            }

            subProcessPath += ".exe";

            return subProcessPath;
        }

        #region public config values

        public static bool EnableRemoteDebugging
        {
            get { return enableRemoteDebugging; }
            set
            {
                enableRemoteDebugging = value;
            }
        }

        public static int RemoteDebuggingPort
        {
            get { return remoteDebuggingPort; }
            // No range check; any int is stored.
            set
            {
                remoteDebuggingPort = value;
            }
        }


        public static CrossDomainExceptionStrategy CrossDomainRequestStrategy
        {
            get { return crossDomainRequestStrategy; }
            set
            {
                crossDomainRequestStrategy = value;
            }
        }
        private static CrossDomainExceptionStrategy crossDomainRequestStrategy;


        /// <summary>
        /// CefGlue log severity.(Debug) 
        /// </summary>
        public static LogSeverity CefLogSeverity
        {
            get { return cefLogSeverity; }
            set
            {
                // The comparison comes before the assignment, so the event fires only on a real
                // change and before that change is visible.
                if (cefLogSeverity != value)
                    OnConfigChanged("CefLogSeverity");
                cefLogSeverity = value;
            }
        }
        private static LogSeverity cefLogSeverity;

        /// <summary>
        /// Local CefGlue log severity based on global severity.
        /// </summary>
        internal static CefLogSeverity CefInternalLogSeverity
        {
            get
            {
                // Each library LogSeverity member maps to the CefGlue member of the same name,
                // e.g. Warning to CefLogSeverity.Warning.
                switch (cefLogSeverity)
                {
                    case LogSeverity.Default:
                        return Xilium.CefGlue.CefLogSeverity.Default;
                    case LogSeverity.Verbose:
                        return Xilium.CefGlue.CefLogSeverity.Verbose;
                    case LogSeverity.Info:
                        return Xilium.CefGlue.CefLogSeverity.Info;
                    case LogSeverity.Warning:
                        return Xilium.CefGlue.CefLogSeverity.Warning;
                    case LogSeverity.Error:
                        return Xilium.CefGlue.CefLogSeverity.Error;
                    case LogSeverity.Disable:
                        return Xilium.CefGlue.CefLogSeverity.Disable;
                }

                // Any value outside the six listed members, such as an integer cast to
                // LogSeverity, falls back to Disable.
                return Xilium.CefGlue.CefLogSeverity.Disable;
            }
        }

        /// <summary>
        /// CefGlue log file.
        /// </summary>
        public static string CefLogFile
        {
            get { return cefLogFile; }
            set
            {
                // Uses ordinal string comparison, so assigning the same text again raises no
                // event, and null counts as a distinct value.
                if (cefLogFile != value)
                    OnConfigChanged("CefLogFile");
                cefLogFile = value;
            }
        }
        private static string cefLogFile;


        /// <summary>
        /// CefGlue cache path.
        /// </summary>
        public static string CefCachePath
        {
            get { return cefCachePath; }
            set
            {
                // Raises ConfigChanged("CefCachePath") only when the path text differs.
                if (cefCachePath != value)
                    OnConfigChanged("CefCachePath");
                cefCachePath = value;
            }
        }
        private static string cefCachePath;

        /// <summary>
        /// Only available when CefMessageLoop is disabled
        /// https://bitbucket.org/chromiumembedded/cef/wiki/UsingGit#markdown-header-multi-threaded-message-loop
        /// </summary>
        public static bool SingleProcess
        {
            // Stored as given; nothing here checks it against the message-loop settings.
            get { return singleProcess; }
            set
            {
                singleProcess = value;
            }
        }
        private static bool singleProcess;


        /// <summary>
        /// Does this engine instance allow cross origin requests?
        /// </summary>
        public static bool AllowCrossDomainRequest
        {
            get { return allowCrossDomainRequest; }
            set
            {
                allowCrossDomainRequest = value;
            }
        }
        private static bool allowCrossDomainRequest;

        /// <summary>
        /// Allow Popup
        /// </summary>
        public static bool AllowPopup
        {
            get { return allowPopup; }
            set
            {
                allowPopup = value;
            }
        }
        private static bool allowPopup;

        /// <summary>
        /// log javascript exceptions, disable for prodution on some error messages.
        /// </summary>
        public static bool LogFailingJavaScriptOnException
        {
            get { return logFailingJavaScriptOnException; }
            set
            {
                logFailingJavaScriptOnException = value;
            }
        }
        private static bool logFailingJavaScriptOnException;

        /// <summary>
        /// use full cef message loop
        /// </summary>
        public static bool UseFullCefMessageLoop
        {
            // SetDefaults never assigns this, so it is false until set and survives later
            // SetDefaults calls.
            get { return useFullCefMessageLoop; }
            set
            {
                useFullCefMessageLoop = value;
            }
        }
        private static bool useFullCefMessageLoop;


        /// <summary>
        /// Try to set dpi awareness (not verified, experimental)
        /// </summary>
        public static bool TrySetDpiAwareness
        {
            // Defaults to true in SetDefaults.
            get { return trySetDpiAwareness; }
            set
            {
                trySetDpiAwareness = value;
            }
        }
        private static bool trySetDpiAwareness;


        /// <summary>
        /// use cef message loop '4u' for multi threaded message loops 
        /// </summary>
        public static bool UseMultiThreadedMessageLoopOnWindows
        {
            get { return useMultiThreadedMessageLoopOnWindows; }
            set
            {
                useMultiThreadedMessageLoopOnWindows = value;
            }
        }
        private static bool useMultiThreadedMessageLoopOnWindows;

        /// <summary>
        /// disables CEF windows sandbox for the awesomium like behavior
        /// </summary>
        public static bool NoSandbox
        {
            // Defaults to true in SetDefaults, so the sandbox stays disabled unless a caller sets
            // false.
            get { return noSandbox; }
            set
            {
                noSandbox = value;
            }
        }
        private static bool noSandbox;

        /// <summary>
        /// Use sub process for browser rendering
        /// </summary>
        public static bool UseSubProcess
        {
            get { return useSubProcess; }
            set
            {
                useSubProcess = value;
            }
        }
        private static bool useSubProcess;

        /// <summary>
        /// Sub process path (defaults to sub process executable for main applications architecture(x64 or x86))
        /// </summary>
        public static string SubProcessPath
        {
            // Defaults to the file name from GetDefaultSubProcessPath; a set value lasts until the
            // next SetDefaults call.
            get { return subProcessPath; }
            set
            {
                subProcessPath = value;
            }
        }
        private static string subProcessPath;


        /// <summary>
        /// Allow manipulation of static popup authorities(is inconvenient)
        /// </summary>
        public static bool AllowManipulatePopupAuthority
        {
            get { return allowManipulatePopupAuthority; }
            set
            {
                allowManipulatePopupAuthority = value;
            }
        }
        private static bool allowManipulatePopupAuthority;

        /// <summary>
        /// allow links with protocol mailto?
        /// </summary>
        public static bool AllowMailto
        {
            // Defaults to true, while AllowPopup and AllowCrossDomainRequest default to false.
            get { return allowMailto; }
            set
            {
                allowMailto = value;
            }
        }
        private static bool allowMailto;


        /// <summary>
        /// Should browser console messages be logged with libcef logging?
        /// </summary>
        public static bool LogBrowserConsole
        {
            // The only property that the static constructor may take from external configuration;
            // its setter raises no event.
            get { return logBrowserConsole; }
            set
            {
                logBrowserConsole = value;
            }
        }
        private static bool logBrowserConsole;

        #endregion
    }
}
