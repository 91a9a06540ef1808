namespace ObriLin.Core
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using ApiBridge;
    using Configuration;
    using Configuration.Reader;
    using CustomStyling;
    using Error;
    using Factory;
    using Files;
    using Logging;
    using MessageBox;
    using Session.IdProvider;
    using Threading;

    /// <summary>
    /// Configuration storage for Ramphastos such as certain strategies and flags.
    /// </summary>
    public static class RamphastosConfig
    {
        private static readonly IRamphastosLogger Logger = RamphastosLogging.GetLogger(typeof(RamphastosConfig));

        /// <summary>
        /// The order of steps matters here. ExternalConfiguration is filled first because
        /// TryLoadExternalSettings reads it. apiBridgeConfig must exist before SetDefaults, because
        /// SetDefaults calls ApiBridgeConfig.ClearRegistrations and would throw a
        /// NullReferenceException on a null field. External settings are applied last, so they
        /// override the defaults.
        /// </summary>
        static RamphastosConfig()
        {
            ConfigurationReader reader = new ConfigurationReader();
            // The loaded values are wrapped read-only, so later code can look keys up but cannot
            // add, change or remove entries through this dictionary.
            ExternalConfiguration = new ReadOnlyDictionary<string, string>(reader.TryLoadConfiguration());

            // These values are set only here. The field assignments are not part of SetDefaults,
            // so calling SetDefaults again leaves MessageBoxFactory at whatever a caller assigned.
            useAngularTemplateCache = true;
            messageBoxFactory = new RamphastosMessageBoxViewFactory();
            factory = new DefaultFactory();
            apiBridgeConfig = new ApiServer();

            // SetDefaults goes through the EnableFileSubstitution property. A ConfigChanged event
            // can therefore fire during type initialization, but only if a handler is already
            // subscribed and the value differs.
            SetDefaults();

            try
            {
                // A failure while reading external settings is logged and swallowed. This keeps
                // the type initializer from throwing, which would make RamphastosConfig unusable for
                // the rest of the process. Any setting assigned before the failure keeps its
                // external value, and the rest keep their defaults.
                TryLoadExternalSettings();
            }
            catch (Exception ex)
            {
                    // Logger is a static field initializer, so it is already assigned before this
                    // constructor body runs.
                    Logger.Error("Exception while trying to read external configuration", ex);
            }
        }

        public static ReadOnlyDictionary<string, string> ExternalConfiguration;

        public const string ExternalConfigurationBelvanoHotReloadingDir = "BelvanoResourceHotReloadingDir";

        public const string ExternalConfigurationBelvanoCrossDomainWhitelist = "CrossDomainWhitelist";

        /// <summary>
        /// Each key is optional. When a key is absent, the matching property keeps its prior value,
        /// which after the constructor's SetDefaults is null for both lists. SetDefaults never
        /// touches these two properties, so values loaded here survive a later call to SetDefaults.
        /// </summary>
        private static void TryLoadExternalSettings()
        {
            // try load "BelvanoResourceHotReloadingDir" from external configuration.
            List<string> hotReloadDirs;
            if (TryLoadManyByKey(ExternalConfigurationBelvanoHotReloadingDir, out hotReloadDirs))
            {
                ResourceHotReloadingDirectories = hotReloadDirs;
            }

            // try to load "CrossDomainWhitelist" from external configuration.
            List<string> crossDomainWhitelist;
            if (TryLoadManyByKey(ExternalConfigurationBelvanoCrossDomainWhitelist, out crossDomainWhitelist))
            {
                CrossDomainWhitelist = crossDomainWhitelist;
            }
        }

        /// <summary>
        /// Loads the configuration values as a list of strings. Values are separated by semicolons.
        /// </summary>
        public static bool TryLoadManyByKey(string key, out List<string> values)
        {
            // Keys are matched the way the underlying dictionary compares them. No trimming or
            // case folding happens here.
            if (ExternalConfiguration.ContainsKey(key))
            {
                // Split keeps empty entries and does not trim. For example, "a;;b" gives ["a", "",
                // "b"], "a; b" gives ["a", " b"], a trailing ";" adds a final "", and an empty
                // value gives a single "" entry rather than an empty list.
                string[] splittedValues = ExternalConfiguration[key].Split(';');
                values = splittedValues.ToList();
                return true;
            }

            // On a miss the out value is null, not an empty list, so callers must check the return
            // value before using it.
            values = null;
            return false;
        }

        /// <summary>
        /// Sets defaults. Will be executed automatically when this class is first accessed.
        /// </summary>
        public static void SetDefaults()
        {
            EnableFileSubstitution = false;
            EnableRamphastosInspector = false;
            FatalErrorStrategy = FatalErrorStrategy.Ignore;
            ShowExceptionDetailsOnFatalError = false;
            LoggerProvider = new DummyLoggerProvider();
            UseAngularTemplateCache = true;
            DiffPatchPropertyNotFoundStrategy = DiffPatchPropertyNotFoundStrategy.Ignore;
            InconsistentHeaderOrderStrategy = InconsistentHeaderOrderStrategy.Ignore;
            DeltaApplyExceptionStrategy = DeltaApplyExceptionStrategy.ViewModelResync;
            CommandNotFoundStrategy = CommandNotFoundStrategy.Log;
            EnableAngularDebugInfo = true;
            EnableHtml5Mode = true;
            PropertySetterNotFoundStrategy = PropertySetterNotFoundStrategy.LogWarning;
            UseUnMinifiedJavaScriptFiles = false;
            UseDiffPatchCache = true;
            DiffPatchDeltaThreshold = 5;
            TranslationMode = TranslationMode.None;
            RamLocalizeOptions = new RamLocalizeOptions();
            NamespaceHints = new NamespaceHints();
            Factory = new DefaultFactory();
            FatalErrorScreenHtmlGenerator = new FatalErrorHtmlCreator();
            LiveEditFlags = LiveEditFlags.All;
            // A null value here means live editing is governed by LiveEditFlags alone.
            LiveEditFiles = null;
            AngularDigestTtl = 10;
            TryUpdateMainExecutionContextPrincipal = false;
            SessionClaimType = "http://claims.example/sessionid";
            MissingModuleRegistrationStrategy = MissingModuleRegistrationStrategy.ThrowException;
            WriteSyncDebugInfo = false;
            DetailedSyncDebugConfig = null;
            DeadlockCheck = DeadlockCheck.Disabled;
            DeadlockCheckIntervalSeconds = 60;
            DeadlockCheckStrategy = DeadlockCheckStrategy.LogErrorOnce;
            DeadlockCheckMaxMilliseconds = 5000;
            // This is a fresh list on every call, so any additions made to the previous list are
            // discarded.
            DeadlockTestAssemblies = new List<string> { "ObriLin.Core", "ObriLin.Remote", "ObriLin.CefGlue.Core", "ObriLin.CefGlue.WinForms" };
            DeadlockTestAssembliesBlackList = new List<string>();
            DeadlockCheckBackupLogFile = null;

            EnableResourceHotReloading = false;

            // The field is assigned directly because the FileProcessingConfiguration property has
            // no setter.
            fileProcessingConfiguration = new FileProcessingConfiguration();

            SessionIdGenerator = new SessionIdGeneratorGuid();

            // The ApiServer instance itself is kept and only its registrations are cleared, so
            // references held elsewhere stay valid.
            ApiBridgeConfig.ClearRegistrations();
            DetailedModuleLogging = false;

            RoutingHistorySize = 10;
        }

        #region Private backing fields

        private static bool enableFileSubstitution;

        private static bool enableBelvanoInspector;

        private static bool useAngularTemplateCache;

        private static DiffPatchPropertyNotFoundStrategy diffPatchPropertyNotFoundStrategy;

        private static InconsistentHeaderOrderStrategy inconsistentHeaderOrderStrategy;

        private static FatalErrorStrategy fatalErrorStrategy;

        private static bool showExceptionDetailsOnFatalError;

        private static DeltaApplyExceptionStrategy deltaApplyExceptionStrategy;

        private static CommandNotFoundStrategy commandNotFoundStrategy;

        private static bool enableAngularDebugInfo;

        private static bool enableHtml5Mode;

        private static PropertySetterNotFoundStrategy propertySetterNotFoundStrategy;

        private static bool useUnMinifiedJavaScriptFiles;

        private static bool useDiffPatchCache;

        private static int diffPatchDeltaThreshold;

        private static TranslationMode translationMode;

        private static IRamphastosViewFactory messageBoxFactory;

        private static IRamphastosInstanceFactory factory;

        private static IFatalErrorScreenHtmlGenerator fatalErrorScreenHtmlGenerator;

        private static LiveEditFlags liveEditFlags;

        private static IList<RamphastosResource> liveEditFiles;

        private static int angularDigestTtl;

        private static bool tryUpdateMainExecutionContextPrincipal;

        private static string sessionClaimType;

        private static ISessionIdGenerator sessionIdGenerator;

        private static MissingModuleRegistrationStrategy missingModuleRegistrationStrategy;

        private static bool writeSyncDebugInfo;

        private static DetailedSyncDebugConfig detailedSyncDebugConfig;

        private static DeadlockCheck deadlockCheck;

        private static int deadlockCheckIntervalSeconds;

        private static DeadlockCheckStrategy deadlockCheckStrategy;

        private static int deadlockCheckMaxMilliseconds;

        private static List<string> deadlockTestAssemblies;

        private static List<string> deadlockTestAssembliesBlackList;

        private static string deadlockCheckBackupLogFile;

        private static ICultureFactory threadCultureFactory;

        private static bool allowInvasiveThreadInspections;

        private static bool enableResourceHotReloading;

        private static IList<string> resourceHotReloadingDirectories;

        private static FileProcessingConfiguration fileProcessingConfiguration;

        private static ApiServer apiBridgeConfig;

        private static bool detailedModuleLogging;

        private static int routingHistorySize;

        private static IList<string> crossDomainWhitelist;

        #endregion Private backing fields

        #region Config properties

        /// <summary>
        /// Allows control of the belvano file substitution feature. Off by default.
        /// </summary>
        public static bool EnableFileSubstitution
        {
            get
            {
                return enableFileSubstitution;
            }
            set
            {
                // Only this setter raises ConfigChanged, and only when the value actually changes,
                // so assigning the current value raises no event. Other properties change
                // silently.
                if (enableFileSubstitution != value)
                {
                    enableFileSubstitution = value;
                    // Handlers run synchronously on the thread that sets the value, and an
                    // exception thrown by a handler propagates out of this setter after the field
                    // has already changed.
                    OnConfigChanged(nameof(EnableFileSubstitution));
                }
            }
        }

        /// <summary>
        /// Allows control of the belvano inspector.
        /// Off by default.
        /// </summary>
        public static bool EnableRamphastosInspector
        {
            get
            {
                return enableBelvanoInspector;
            }
            set
            {
                enableBelvanoInspector = value;
            }
        }

        /// <summary>
        /// Allows control of where the obrilin will post log messages to.
        /// By default, a dummy implementation suppressing all messages is provided.
        /// </summary>
        public static IRamphastosLoggerProvider LoggerProvider { get; set; }


        /// <summary>
        /// Controls whether AngularJS should use its template cache, or always try to retrieve from disk.
        /// </summary>
        public static bool UseAngularTemplateCache
        {
            get
            {
                return useAngularTemplateCache;
            }
            set
            {
                useAngularTemplateCache = value;
            }
        }

        /// <summary>
        /// Controls how an exception thrown by diffpatch behaves. Default is <see cref="ObriLin.Core.Configuration.DiffPatchPropertyNotFoundStrategy.Ignore"/>
        /// </summary>
        public static DiffPatchPropertyNotFoundStrategy DiffPatchPropertyNotFoundStrategy
        {
            get
            {
                return diffPatchPropertyNotFoundStrategy;
            }
            set
            {
                diffPatchPropertyNotFoundStrategy = value;
            }
        }

        /// <summary>
        /// Controls how a viewmodel behaves on inconsistent header order (belvanoVerH)
        /// </summary>
        public static InconsistentHeaderOrderStrategy InconsistentHeaderOrderStrategy
        {
            get
            {
                return inconsistentHeaderOrderStrategy;
            }
            set
            {
                inconsistentHeaderOrderStrategy = value;
            }
        }

        /// <summary>
        /// Controls how a fatal error (either on the backend or the Angular front end) is handled.
        /// By default, this strategy is set to <see cref="FatalErrorStrategy.Ignore"/>.
        /// </summary>
        public static FatalErrorStrategy FatalErrorStrategy
        {
            get
            {
                return fatalErrorStrategy;
            }
            set
            {
                fatalErrorStrategy = value;
            }
        }

        /// <summary>
        /// Controls whether to show exception detail information on fatal error.
        /// </summary>
        public static bool ShowExceptionDetailsOnFatalError
        {
            get
            {
                return showExceptionDetailsOnFatalError;
            }
            set
            {
                showExceptionDetailsOnFatalError = value;
            }
        }

        /// <summary>
        /// Controls how a delta exception is handled when a delta to be applied to a view model is faulty.
        /// </summary>
        public static DeltaApplyExceptionStrategy DeltaApplyExceptionStrategy
        {
            get
            {
                return deltaApplyExceptionStrategy;
            }
            set
            {
                deltaApplyExceptionStrategy = value;
            }
        }

        /// <summary>
        /// Controls how the user wants to handle cases where a command isn't found
        /// </summary>
        public static CommandNotFoundStrategy CommandNotFoundStrategy
        {
            get
            {
                return commandNotFoundStrategy;
            }
            set
            {
                commandNotFoundStrategy = value;
            }
        }

        /// <summary>
        /// Controls whether debug info for angular is enabled. See <see cref="AngularDebugInfoConfiguration"/>.
        /// </summary>
        public static bool EnableAngularDebugInfo
        {
            get
            {
                return enableAngularDebugInfo;
            }
            set
            {
                enableAngularDebugInfo = value;
            }
        }

        public static bool EnableHtml5Mode
        {
            get { return enableHtml5Mode; }
            set { enableHtml5Mode = value; }
        }

        /// <summary>
        /// Controls how the user wants to handle cases where a handler's 
        /// In property setter is not found.
        /// </summary>
        public static PropertySetterNotFoundStrategy PropertySetterNotFoundStrategy
        {
            get
            {
                return propertySetterNotFoundStrategy;
            }
            set
            {
                propertySetterNotFoundStrategy = value;
            }
        }

        /// <summary>
        /// Controls the Javascript files included via Ramphastos/Includes method should be included normally or minified. By default, minified files are included
        /// </summary>
        public static bool UseUnMinifiedJavaScriptFiles
        {
            get
            {
                return useUnMinifiedJavaScriptFiles;
            }
            set
            {
                useUnMinifiedJavaScriptFiles = value;
            }
        }

        /// <summary>
        /// Controls whether or not diffpatch should cache generated deltas. The maximum number of deltas that are cached per view
        /// is defined by <see cref="DiffPatchDeltaThreshold"/>. <seealso cref="DiffPatchDeltaThreshold"/>
        /// </summary>
        public static bool UseDiffPatchCache
        {
            get
            {
                return useDiffPatchCache;
            }
            set
            {
                useDiffPatchCache = value;
            }
        }

        /// <summary>
        /// The maximum number of deltas that shall get cached per view. Calculated deltas are stored per view and the custom view's ID.
        /// As a result a viewmodel instance will have its own amount of deltas cached. Can overflow up to N items per view.
        /// <seealso cref="UseDiffPatchCache"/>
        /// </summary>
        public static int DiffPatchDeltaThreshold
        {
            get
            {
                return diffPatchDeltaThreshold;
            }
            set
            {
                // No range check is applied. With the default of 5, each view keeps about five
                // cached deltas, and the summary above allows the cache to overflow that count.
                diffPatchDeltaThreshold = value;
            }
        }

        /// <summary>
        /// Controls the translation strategy to be applied for the localize and tr filters.
        /// </summary>
        public static TranslationMode TranslationMode
        {
            get
            {
                return translationMode;
            }
            set
            {
                translationMode = value;
            }
        }

        /// <summary>
        /// Holds additional configuration for the ObriLin.Localization namespace.
        /// </summary>
        public static RamLocalizeOptions RamLocalizeOptions { get; private set; }

        /// <summary>
        /// Holds a list of namespace hints to improve named string mapping.
        /// This is used to automatically retrieve string values of known typenames in namespaces without
        /// having to explicitly specify the namespace.
        /// </summary>
        public static NamespaceHints NamespaceHints { get; private set; }

        /// <summary>
        /// The message box view to show instead of a regular message box.
        /// </summary>
        public static IRamphastosViewFactory MessageBoxFactory
        {
            get
            {
                return messageBoxFactory;
            }
            set
            {
                messageBoxFactory = value;
            }
        }

        /// <summary>
        /// Controls whether to use a new instance of common Ramphastos classes per session,
        /// or reuse a global instance that is shared among all sessions.
        /// </summary>
        public static IRamphastosInstanceFactory Factory
        {
            get
            {
                return factory;
            }
            set
            {
                factory = value;
            }
        }

        /// <summary>
        /// The <see cref="IFatalErrorScreenHtmlGenerator"/> to use. Defaults to a new instance
        /// of <see cref="FatalErrorHtmlCreator"/>.
        /// </summary>
        public static IFatalErrorScreenHtmlGenerator FatalErrorScreenHtmlGenerator
        {
            get
            {
                return fatalErrorScreenHtmlGenerator;
            }
            set
            {
                fatalErrorScreenHtmlGenerator = value;
            }
        }

        /// <summary>
        /// Controls, for which file types live-editing is active.
        /// Flags can be bitwise-ORed. Defaults to <see cref="LiveEditFlags.All"/>.
        /// </summary>
        public static LiveEditFlags LiveEditFlags
        {
            get
            {
                return liveEditFlags;
            }
            set
            {
                liveEditFlags = value;
            }
        }

        /// <summary>
        /// Controls, for which files live-editing is active.
        /// By default this is a null, which means live edit activity is enabled for all files.
        /// A non-null value supersedes a positive result from the <see cref="LiveEditFlags"/> property.
        /// </summary>
        public static IList<RamphastosResource> LiveEditFiles
        {
            get
            {
                return liveEditFiles;
            }
            set
            {
                liveEditFiles = value;
            }
        }

        /// <summary>
        /// Number of times angularjs will try to run its digest cycle.
        /// </summary>
        public static int AngularDigestTtl
        {
            get
            {
                return angularDigestTtl;
            }
            set
            {
                // No range check is applied. The default is 10 digest attempts.
                angularDigestTtl = value;
            }
        }

        /// <summary>
        /// Controls whether to try and update the main thread's execution context principal to include the belvano session id.
        /// </summary>
        public static bool TryUpdateMainExecutionContextPrincipal
        {
            get
            {
                return tryUpdateMainExecutionContextPrincipal;
            }
            set
            {
                tryUpdateMainExecutionContextPrincipal = value;
            }
        }

        /// <summary>
        /// Contains the claim type to add to thread identities to point belvano session ids.
        /// </summary>
        public static string SessionClaimType
        {
            get { return sessionClaimType; }
            set { sessionClaimType = value; }
        }

        /// <summary>
        /// Allows override of the algorithm with which session ids are being generated.
        /// By default a <see cref="SessionIdGeneratorGuid"/> is used.
        /// </summary>
        public static ISessionIdGenerator SessionIdGenerator
        {
            get
            {
                return sessionIdGenerator;
            }
            set
            {
                sessionIdGenerator = value;
            }
        }

        /// <summary>
        ///     Controls what will happen if a module is not registered properly
        /// </summary>
        public static MissingModuleRegistrationStrategy MissingModuleRegistrationStrategy
        {
            get { return missingModuleRegistrationStrategy; }
            set { missingModuleRegistrationStrategy = value; }
        }

        /// <summary>
        /// Controls whether to log sync debug info on the JS side. 
        /// Debug info contains traces, deltas and the actual ViewModel instance data.
        /// </summary>
        public static bool WriteSyncDebugInfo
        {
            get
            {
                return writeSyncDebugInfo;
            }
            set
            {
                writeSyncDebugInfo = value;
            }
        }

        /// <summary>
        /// If set to a non null value, allows fine tooth setup of how sync debug info is logged.
        /// </summary>
        public static DetailedSyncDebugConfig DetailedSyncDebugConfig
        {
            get
            {
                return detailedSyncDebugConfig;
            }
            set
            {
                detailedSyncDebugConfig = value;
            }
        }

        /// <summary>
        /// Controls whether Deadlock checking is enabled
        /// </summary>
        public static DeadlockCheck DeadlockCheck
        {
            get
            {
                return deadlockCheck;
            }
            set
            {
                deadlockCheck = value;
            }
        }

        /// <summary>
        /// Controls how often, and which frequency deadlock checking is done.
        /// </summary>
        public static int DeadlockCheckIntervalSeconds
        {
            get
            {
                return deadlockCheckIntervalSeconds;
            }
            set
            {
                // The value is stored as given in seconds without validation. The default of 60
                // means one check per minute.
                deadlockCheckIntervalSeconds = value;
            }
        }

        /// <summary>
        /// Controls how to handle deadlock check results.
        /// </summary>
        public static DeadlockCheckStrategy DeadlockCheckStrategy
        {
            get
            {
                return deadlockCheckStrategy;
            }
            set
            {
                deadlockCheckStrategy = value;
            }
        }

        /// <summary>
        /// Controls the maximum amount of milliseconds a deadlock check is allowed to wait in order to verify
        /// typenames and thread ids. Increasing this value yields greater accuracy, decreasing this value might
        /// produce "not enough information" error results due to timeout.
        /// </summary>
        public static int DeadlockCheckMaxMilliseconds
        {
            get
            {
                return deadlockCheckMaxMilliseconds;
            }
            set
            {
                // The default of 5000 gives each check up to five seconds to gather information.
                deadlockCheckMaxMilliseconds = value;
            }
        }

        /// <summary>
        /// Controls which assemblies are considered for deadlock control.
        /// </summary>
        public static List<string> DeadlockTestAssemblies
        {
            get
            {
                return deadlockTestAssemblies;
            }
            set
            {
                // A null value is turned into an empty list, so the getter never returns null and
                // callers can enumerate it without a null check.
                if (value == null)
                {
                    deadlockTestAssemblies = new List<string>();
                    return;
                }
                deadlockTestAssemblies = value;
            }
        }

        /// <summary>
        /// Controls which assemblies are blacklisted for deadlock control.
        /// </summary>
        public static List<string> DeadlockTestAssembliesBlackList
        {
            get
            {
                return deadlockTestAssembliesBlackList;
            }
            set
            {
                // This uses the same null-to-empty rule as DeadlockTestAssemblies, and the default
                // is an empty list.
                if (value == null)
                {
                    deadlockTestAssembliesBlackList = new List<string>();
                    return;
                }
                deadlockTestAssembliesBlackList = value;
            }
        }

        /// <summary>
        /// Allows opening a new log file for deadlock checking to reset a deadlocked main Ui thread.
        /// Mainly for CefGlue-deadlocks.
        /// </summary>
        public static string DeadlockCheckBackupLogFile
        {
            get
            {
                return deadlockCheckBackupLogFile;
            }
            set
            {
                deadlockCheckBackupLogFile = value;
            }
        }

        /// <summary>
        /// Controls how thread cultures are set up automatically, or left as in.
        /// </summary>
        public static ICultureFactory ThreadCultureFactory
        {
            get
            {
                return threadCultureFactory;
            }
            set
            {
                threadCultureFactory = value;
            }
        }

        /// <summary>
        /// Controls whether belvano allows inspection of other thread contexts within the same AppDomain.
        /// Some inspections might break the app functionality.
        /// </summary>
        public static bool AllowInvasiveThreadInspections
        {
            get
            {
                return allowInvasiveThreadInspections;
            }
            set
            {
                allowInvasiveThreadInspections = value;
            }
        }

        /// <summary>
        /// Controls whether hot reloading within the <see cref="ResourceHotReloadingDirectories"/> is enabled. 
        /// </summary>
        public static bool EnableResourceHotReloading
        {
            get
            {
                return enableResourceHotReloading;
            }
            set
            {
                enableResourceHotReloading = value;
            }
        }

        /// <summary>
        /// Controls which directories to watch for hot reloading events.
        /// </summary>
        public static IList<string> ResourceHotReloadingDirectories
        {
            get
            {
                return resourceHotReloadingDirectories;
            }
            set
            {
                // This may be replaced from external configuration at startup. Entries are not
                // trimmed and may be empty strings.
                resourceHotReloadingDirectories = value;
            }
        }

        /// <summary>
        /// Allows control over whether resource files are being copied to somewhere else during publishing, and where that is.
        /// </summary>
        public static FileProcessingConfiguration FileProcessingConfiguration
        {
            get { return fileProcessingConfiguration; }
        }

        public static ApiServer ApiBridgeConfig
        {
            get { return apiBridgeConfig; }
        }

        /// <summary>
        /// If enabled produces detailed logs on how belvano' dynamic angularjs built-module gets assembled.
        /// </summary>
        public static bool DetailedModuleLogging
        {
            get
            {
                return detailedModuleLogging;
            }
            set
            {
                detailedModuleLogging = value;
            }
        }

        /// <summary>
        /// Controls the amount of stored items in the Ui servers routing-history.
        /// </summary>
        public static int RoutingHistorySize
        {
            get
            {
                return routingHistorySize;
            }
            set { routingHistorySize = value; }
        }

        public static IList<string> CrossDomainWhitelist
        {
            get { return crossDomainWhitelist; }
            // This may come from external configuration split on ';'. It is null when neither that
            // configuration nor a caller supplies it.
            set { crossDomainWhitelist = value; }
        }

        #endregion

        public static event ConfigChangedHandler ConfigChanged;

        private static void OnConfigChanged(string configName)
        {
            // The delegate is read once through the null-conditional operator, so a handler
            // unsubscribing at the same moment cannot cause a null call.
            ConfigChanged?.Invoke(configName);
        }
    }
}
