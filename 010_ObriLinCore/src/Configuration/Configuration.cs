/*
 * Declares the enums that choose how the framework responds to configured situations, such as a
 * missing property setter, fatal errors, cross-domain access, deadlock checks and translation. It
 * also holds fixed defaults for the deadlock check interval, its backup log file and the maximum
 * wait time.
 */
using System;
using Newtonsoft.Json;
using ObriLin.Core.Angular;
using ObriLin.Core.Files;
using ObriLin.Core.Reflection;
using ObriLin.Core.Sync;
using ObriLin.Core.Sync.JsonDiffPatch;
using System.Configuration;
using ObriLin.Core.Logging;
using ObriLin.Core.Configuration.Reader;
using Microsoft.Extensions.Configuration;
using System.Linq.Expressions;

namespace ObriLin.Core.Configuration
{
    public enum FatalErrorStrategy
    {
        Ignore,
        ShowFatalErrorScreen,
        LogError,

        /// <summary>
        /// Other names of ShowFatalErrorScreen: the fatal error view is shown to the client.
        /// </summary>
        ShowFatalErrorPage = ShowFatalErrorScreen,
        /// <summary>
        /// These aliases share the value of ShowFatalErrorScreen, so all of them compare equal to
        /// it and to each other.
        /// </summary>
        ShowErrorPopup = ShowFatalErrorScreen,
        ShowErrorOverlayInRamphastosBrowserWindows = ShowFatalErrorScreen
    }

    public enum CommandNotFoundStrategy
    {
        Log,
        ShowFatalErrorScreen,
        Nothing
    }

    public enum InconsistentHeaderOrderStrategy
    {
        Ignore,
        ThrowException
    }

    public enum DiffPatchPropertyNotFoundStrategy
    {
        Ignore,
        ThrowException
    }

    public enum MissingModuleRegistrationStrategy
    {
        ThrowException,
        UseEmptyModuleAndLog,
        UseEmptyModule
    }

    public enum DeltaApplyExceptionStrategy
    {
        ViewModelResync,
        ThrowException
    }

    public enum CrossDomainExceptionStrategy
    {
        EmptyString,
        Throw,
        FullAccess,
        Explicit
    }
    public enum CrossDomainRequestStrategy
    {
        Forbidden,
        Allowed,
        Whitelist
    }

    /// <summary>
    /// Read by DelegateSetter when a property has no public setter: Ignore stays silent, LogWarning
    /// warns, and ThrowException or any other value throws.
    /// </summary>
    public enum PropertySetterNotFoundStrategy
    {
        Ignore,
        LogWarning,
        ThrowException
    }

    public enum DeadlockCheck
    {
        Disabled,
        ManualTrigger,
        IntervalBased,
        IntervalBasedAndManualTrigger
    }

    public enum DeadlockCheckStrategy
    {
        LogError,
        LogErrorOnce,
        LogErrorAndSimulateKill,
        ThrowException
    }

    public enum DetailedSyncDebugOutput
    {
        Console,
        Log
    }

    /// <summary>
    /// Each member is a distinct bit, so All is 31, and a combination such as CssFiles | JsFiles is
    /// 5.
    /// </summary>
    [Flags]
    public enum LiveEditFlags
    {
        None = 0,
        CssFiles = 1,
        HtmlFiles = 2,
        JsFiles = 4,
        RegisteredTemplates = 8,
        AngularModuleFiles = 16,
        /// <summary>
        /// All covers every member defined above, so a new flag must be added here to be included.
        /// </summary>
        All = CssFiles | HtmlFiles | JsFiles | RegisteredTemplates | AngularModuleFiles
    }

    public enum ResourceTranslationCaching
    {
        None,
        TempFile
    }

    public enum TranslationMode
    {
        None,
        RamLocalize,
        SatelliteAssembly,
        Inline,
    }

    /// <summary>
    /// Compile-time constants, so their values are copied into any code that references them.
    /// </summary>
    internal static class RamphastosConfigDefaults
    {
        public const int DeadlockCheckIntervalSeconds = 60;

        /// <summary>
        /// The default backup log file for the deadlock check is null, not a path.
        /// </summary>
        public const string DeadlockCheckBackupLogFile = null;

        /// <summary>
        /// 5000 milliseconds, that is five seconds.
        /// </summary>
        public const int MaxWaitMilliseconds = 5000;
    }
}
