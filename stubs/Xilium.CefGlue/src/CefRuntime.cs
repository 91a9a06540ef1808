// Stand-in written for this project: the parts of Xilium.CefGlue (the .NET binding of the Chromium
// Embedded Framework) that ObriLin's CefGlue parts call. No Chromium is embedded: the runtime keeps
// the settings and registrations it is given, reports every process as the browser process unless
// a sub-process type is asked for, and never creates browsers, frames or requests.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Xilium.CefGlue
{
    public enum CefRuntimePlatform
    {
        Windows,
        Linux,
        MacOS,
    }

    public enum CefLogSeverity
    {
        Default = 0,
        Verbose = 1,
        Debug = Verbose,
        Info = 2,
        Warning = 3,
        Error = 4,
        Fatal = 5,
        Disable = 99,
    }

    /// <summary>
    /// The process arguments handed to the runtime.
    /// </summary>
    public sealed class CefMainArgs
    {
        public CefMainArgs(string[] args)
        {
            Args = args ?? new string[0];
        }

        public string[] Args { get; }
    }

    /// <summary>
    /// Global settings of the runtime, kept as given.
    /// </summary>
    public sealed class CefSettings
    {
        public bool MultiThreadedMessageLoop { get; set; }
        public CefLogSeverity LogSeverity { get; set; }
        public string LogFile { get; set; }
        public string CachePath { get; set; }
        public string BrowserSubprocessPath { get; set; }
        public int RemoteDebuggingPort { get; set; }
        public bool NoSandbox { get; set; }
    }

    /// <summary>
    /// Entry points of the runtime. Without Chromium, loading only records the path, and a process
    /// is a sub-process exactly when its arguments carry a "--type=" switch.
    /// </summary>
    public static class CefRuntime
    {
        private static readonly object Sync = new object();
        private static readonly Dictionary<string, CefSchemeHandlerFactory> SchemeHandlerFactories = new Dictionary<string, CefSchemeHandlerFactory>();
        private static readonly Dictionary<string, CefV8Handler> Extensions = new Dictionary<string, CefV8Handler>();

        public static CefRuntimePlatform Platform
        {
            get
            {
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows)) return CefRuntimePlatform.Windows;
                if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX)) return CefRuntimePlatform.MacOS;
                return CefRuntimePlatform.Linux;
            }
        }

        /// <summary>
        /// The folder the native library would be loaded from; null until Load ran.
        /// </summary>
        public static string LoadedPath { get; private set; }

        public static CefSettings Settings { get; private set; }

        public static bool IsInitialized { get; private set; }

        public static void Load(string path)
        {
            LoadedPath = path ?? "";
        }

        /// <summary>
        /// -1 for the browser process, which goes on to Initialize. A sub-process ("--type=...")
        /// has nothing to run here and ends with exit code 0.
        /// </summary>
        public static int ExecuteProcess(CefMainArgs args, CefApp application, IntPtr windowsSandboxInfo)
        {
            EnsureLoaded();
            foreach (var arg in args.Args)
            {
                if (arg != null && arg.StartsWith("--type=", StringComparison.Ordinal))
                    return 0;
            }

            return -1;
        }

        public static void Initialize(CefMainArgs args, CefSettings settings, CefApp application, IntPtr windowsSandboxInfo)
        {
            EnsureLoaded();
            lock (Sync)
            {
                Settings = settings ?? throw new ArgumentNullException(nameof(settings));
                IsInitialized = true;
            }
        }

        public static void Shutdown()
        {
            lock (Sync)
            {
                IsInitialized = false;
                SchemeHandlerFactories.Clear();
                Extensions.Clear();
            }
        }

        public static bool RegisterSchemeHandlerFactory(string schemeName, string domainName, CefSchemeHandlerFactory factory)
        {
            lock (Sync)
            {
                SchemeHandlerFactories[schemeName + "://" + domainName] = factory;
                return true;
            }
        }

        public static bool RegisterExtension(string extensionName, string javascriptCode, CefV8Handler handler)
        {
            lock (Sync)
            {
                if (Extensions.ContainsKey(extensionName))
                    return false;
                Extensions[extensionName] = handler;
                return true;
            }
        }

        private static void EnsureLoaded()
        {
            if (LoadedPath == null)
                throw new InvalidOperationException("CEF runtime is not loaded. Call CefRuntime.Load first.");
        }
    }
}
