using System.Diagnostics;
using ObriLin.CefGlue.Core.EmbeddedBrowser.Events;
using ObriLin.CefGlue.Core.Exceptions;
using ObriLin.Core.Logging;
using Xilium.CefGlue;
using Exception = System.Exception;

namespace ObriLin.CefGlue.Core.EmbeddedBrowser;

/// <summary>
/// Provides core logic for Cef Applications. Takes care of bootstrapping Cef and provides an easy to use entry point in <see cref="Run"/>.
/// It is not recommended to instantiate this class directly. Use <see cref="CefApplicationDefault"/> for general purpose or
/// platform-specific derived application instances.
/// </summary>
public abstract class CefApplication : IDisposable
{
	private readonly IRamphastosLogger logger = RamphastosLogging.GetLogger(typeof(CefApplication));

	/// <summary>
	/// Guards cefClientsCount and globalCefExitCode, so CEF is loaded once and shut down only when
	/// the last client leaves.
	/// </summary>
	private static readonly object CefClientsCountLock = new object();

	/// <summary>
	/// These must sit under AssemblyDirectory plus the runtime path. If any is missing,
	/// CheckForMissingFiles throws.
	/// </summary>
	private static readonly string[] ExpectedImportantFiles = new[]
	                                                       {
		                                                       "chrome_100_percent.pak",
		                                                       "chrome_200_percent.pak",
		                                                       "icudtl.dat",
		                                                       "resources.pak",
		                                                       "chrome_elf.dll", 
		                                                       "d3dcompiler_47.dll",
		                                                       "libcef.dll",
		                                                       "libEGL.dll",
		                                                       "libGLESv2.dll",
		                                                       "snapshot_blob.bin",
		                                                       "vk_swiftshader.dll",
		                                                       "vk_swiftshader_icd.json",
		                                                       "vulkan-1.dll",
		                                                       "vk_swiftshader_icd.json"
	                                                       };

	/// <summary>
	/// These are checked in the locales folder under the runtime path and reported with that
	/// prefix, e.g. "locales\en-US.pak".
	/// </summary>
	private static readonly string[] ExpectedLocalizationFiles = new[]
	                                                          {
		                                                          "en-US.pak"
	                                                          };

	/// <summary>
	/// A timer is used to shutdown all processes in case parent process has stopped while we are still open.
	/// </summary>
	private static Timer timer;

	/// <summary>
	/// -1 means no parent process id was passed, so no watchdog timer is started.
	/// </summary>
	private static int mainProcessId = -1;
	/// <summary>
	/// Counts Load calls that got past start-up. Shutdown decrements it and stops CEF at zero.
	/// </summary>
	private static int cefClientsCount;
	protected bool UseFullCefMessageLoop = false;

	/// <summary>
	/// Result of the first DoLoad, shared by later callers. Zero or more means this process ran as
	/// a CEF sub-process; negative means browser process.
	/// </summary>
	private static int globalCefExitCode = -1;

	private static bool inErrorState = false;
	private static string errorMsg;

	private string runtimePath = "";

	private bool checkedForMissingFiles = false;

	protected CefApplication()
	{
	}

	protected bool MultiThreadedMessageLoop { get; private set; }

	public static bool InErrorState
	{
		get { return inErrorState; }
	}

	public static string ErrorMsg
	{
		get { return errorMsg; }
	}

	public static bool Loaded { get; private set; }

	/// <summary>
	/// Any exception from start-up, the UI or the message loop becomes exit code 1.
	/// </summary>
	public int Run(UiContentProvider uiContentProvider, string[] args = null)
	{
		if (args == null)
		{
			args = new string[0];
		}

		try
		{
			return DoRun(uiContentProvider, args);
		}
		catch (Exception)
		{
			return 1;
		}
	}

	/// <summary>
	/// Entry for helper executables. Returns the sub-process exit code, or a negative value in the
	/// browser process.
	/// </summary>
	public int DoRunSubProcess(string[] args)
	{
		return Load(args);
	}

	/// <summary>
	/// Entry point for internal logic.
	/// </summary>
	/// <param name="uiContentProvider">UI provider that gets activated when the main loop becomes ready.</param>
	/// <param name="args">Arguments for the process executable.</param>
	/// <returns>Exit code for the process.</returns>
	private int DoRun(UiContentProvider uiContentProvider, string[] args)
	{
		PlatformEarlyStage();

		int startupCode = Load(args);
		// A non-negative code means CEF ran this process as a helper, which has finished; no UI
		// may start.
		if (startupCode >= 0)
		{
			return startupCode;
		}

		PlatformInitialize();

		uiContentProvider.InitShutdownRequestHandling();
		uiContentProvider.Show();

		PlatformRunMessageLoop();

		// UI disposal starts before CEF shutdown because browser and frame instances must be
		// released first.
		uiContentProvider.InitDisposing();

		PlatformShutdown();
		Shutdown();
		// startupCode is negative here, the browser-process result.
		return startupCode;
	}

	/// <summary>
	/// Runs CEF initialization logic once for all clients.
	/// </summary>
	/// <param name="args">Commandline arguments to pass to a new process when <see cref="RamphastosCefGlueConfig.UseSubProcess"/> is on.</param>
	/// <returns>Exit code of a cef sub-process. Otherwise a negative value.</returns>
	public int Load(string[] args)
	{
		if (args == null && !RamphastosCefGlueConfig.UseSubProcess)
		{
			logger.Warn(
			            "You seem to not pass null as argument for the CEF runtime. This can cause problems in combination with BelvanoCefGlueConfig.UseSubProcess being set to false.");
		}

		lock (CefClientsCountLock)
		{
			// Only the first caller initializes CEF; later callers join and get the stored code.
			if (cefClientsCount == 0)
			{
				globalCefExitCode = DoLoad(args);
				// A sub-process returns here without being counted as a client.
				if (globalCefExitCode >= 0)
				{
					return globalCefExitCode;
				}
			}

			cefClientsCount++;
		}

		return globalCefExitCode;
	}

	/// <summary>
	///     Determines the assembly's file path from <see cref="AppContext.BaseDirectory" />.
	/// </summary>
	/// <remarks>
	///     Use this property instead of <see cref="AppDomain.BaseDirectory" />.
	/// </remarks>
	/// <value>Directory name of the assembly.</value>
	public static string AssemblyDirectory
	{
		get { return AppContext.BaseDirectory; }
	}

	/// <summary>
	/// Helper method to determine a reliable path to CEF libraries (e.g. when using .NET Core, those may exist in sub-folders and not at the location you want them to be).
	/// </summary>
	/// <param name="path">The path you want to check. Will be updated if path is adjusted by this method.</param>
	/// <param name="testFile">File we will check make a decision on the adjustment. By default, we check for libcef.dll as this file definitely should exist in each CEF package.</param>
	public static void TryAdjustForNetCoreRuntimeFolders(ref string path, string testFile = "libcef.dll")
	{
		// Paths are joined as AssemblyDirectory\path+testFile, so a non-empty path must end with a
		// backslash. Example: in a 64-bit process with no libcef.dll at the base, path becomes
		// runtimes\win-x64\native\ if the file is there; otherwise it is unchanged.
		if (!File.Exists(AssemblyDirectory + "\\" + path + testFile))
		{
			var newSuggestedPath = "runtimes\\win-" + (Environment.Is64BitProcess ? "x64" : "x86") + "\\native\\";

			if (File.Exists(AssemblyDirectory + "\\" + newSuggestedPath + testFile))
			{
				path = newSuggestedPath;
			}
		}
	}

	/// <summary>
	/// May first redirect path into the runtimes folder. Logs, then throws
	/// MissingCefResourcesException listing every missing file.
	/// </summary>
	public static void CheckForMissingFiles(ref string path, IRamphastosLogger loggerInstance, string testFile = "libcef.dll")
	{
		TryAdjustForNetCoreRuntimeFolders(ref path, testFile);
		
		IList<string> missingFiles = new List<string>();

		foreach (var key in ExpectedImportantFiles)
		{
			var path1 = AssemblyDirectory + "\\" + path + key;
			if (!File.Exists(path1))
			{
				missingFiles.Add(key);
			}
		}

		foreach (var key in ExpectedLocalizationFiles)
		{
			var test = path + "locales\\" + key;
			var path1 = AssemblyDirectory + "\\" + test;
			if (!File.Exists(path1))
			{
				missingFiles.Add(test);
			}
		}

		if (missingFiles.Count > 0)
		{
			var msg = "Path:" + AssemblyDirectory + ", Missing Files:" + String.Join(", ", missingFiles);
			loggerInstance.Error(msg);
			throw new MissingCefResourcesException(msg);
		}
	}

	/// <summary>
	/// Checks at most once per instance. If the check throws, the flag stays false and the next
	/// call checks again.
	/// </summary>
	public void EnsureCheckedForMissingFiles()
	{
		if (!checkedForMissingFiles)
		{
			CheckForMissingFiles(ref runtimePath, logger);
			checkedForMissingFiles = true;
		}
	}

	public void EnsureLoaded()
	{
		// Check for missing files
		try
		{
			// Missing files are recorded in ErrorMsg and InErrorState rather than thrown.
			EnsureCheckedForMissingFiles();
		}
		catch (MissingCefResourcesException e)
		{
			logger.Error(e.Message);
			errorMsg = e.Message;
			inErrorState = true;
		}

		// initialize Cef - use base directory of application
		CefRuntime.Load(runtimePath); // init cef runtime and load libcef.dll
		Loaded = true;
	}

	private int DoLoad(string[] args)
	{
		EnsureLoaded();

		var mainArgs = args;
		// Argv-style arguments carry the program name in slot 0, so "-" is prepended. Example:
		// {"--type=renderer"} becomes {"-", "--type=renderer"}.
		if (CefRuntime.Platform != CefRuntimePlatform.Windows)
		{
			var sourceArgs = args ?? new string[0];
			mainArgs = new String[sourceArgs.Length + 1];
			Array.Copy(sourceArgs, 0, mainArgs, 1, sourceArgs.Length);
			mainArgs[0] = "-";
		}

		// now, create instance of main .NET application class and initialize CEF using CefRuntime class
		var cefMainArgs = new CefMainArgs(mainArgs);

		// create the application instance
		var belvanoCefApp = new RamphastosCefApp();

		// parse commandline args to get processId
		mainProcessId = RamphastosCefCommandLineParser.GetProcessId(args);

		// initialize timer (if process started with parent-process-id)
		if (mainProcessId != -1)
		{
			// create timer that runs every 3 seconds to check that parent process is alive
			timer = new Timer(CheckHostProcessStopped, null, 3000, 3000);
		}

		//============================================================
		// Sub processes start from here
		//============================================================
		var exitCode = CefRuntime.ExecuteProcess(cefMainArgs, belvanoCefApp,
		                                        IntPtr.Zero); // use this to start other process like: renderer, plugin, gpu...
		Console.WriteLine("CefRuntime.ExecuteProcess() returns {0}",
		                  exitCode); // -1 is browser process - we continue here

		if (exitCode >= 0)
		{
			return exitCode;
		}

		//============================================================
		// Main Process Init
		//============================================================
		var initSettings = new CefSettings();

		{
			// The multi-threaded loop is taken from config only on Windows; elsewhere it is off.
			if (CefRuntime.Platform == CefRuntimePlatform.Windows)
			{
				MultiThreadedMessageLoop = RamphastosCefGlueConfig.UseMultiThreadedMessageLoopOnWindows;
			}
			else
			{
				MultiThreadedMessageLoop = false;
			}

			initSettings.MultiThreadedMessageLoop = MultiThreadedMessageLoop;

			initSettings.LogSeverity = RamphastosCefGlueConfig.CefInternalLogSeverity;
			initSettings.LogFile = RamphastosCefGlueConfig.CefLogFile;
			initSettings.CachePath = RamphastosCefGlueConfig.CefCachePath;
			if (RamphastosCefGlueConfig.UseSubProcess)
			{
				// If SingleProcess is true, do not set BrowserSubProcessPath. This causes all processes to run in main process
				if (RamphastosCefGlueConfig.SingleProcess)
				{
					logger.Info(
					            "Inconsistent settings in BelvanoCefGlueConfig. BelvanoCefGlueConfig.UseSubProcess is true while BelvanoCefGlueConfig.SingleProcess is also true. No sub-process will be executed if BelvanoCefGlueConfig.SingleProcess is true");
				}
				else
				{
					string pathAdjustment = "";
					TryAdjustForNetCoreRuntimeFolders(ref pathAdjustment, RamphastosCefGlueConfig.SubProcessPath);
					
					// SubProcessPath is tested at the base and under the runtimes folder. The path
					// is set even when missing, with error state flagged.
					var path = AssemblyDirectory + "\\" + pathAdjustment + RamphastosCefGlueConfig.SubProcessPath;

					if (!File.Exists(path))
					{
						string failedMessage =
							"Could not find sub-process executable '" + path + "'. Aborting.";
						logger.Error(failedMessage);
						errorMsg = failedMessage;
						inErrorState = true;
					}

					initSettings.BrowserSubprocessPath = path;
				}
			}

			UseFullCefMessageLoop = RamphastosCefGlueConfig.UseFullCefMessageLoop;

			if (RamphastosCefGlueConfig.EnableRemoteDebugging)
			{
				initSettings.RemoteDebuggingPort = RamphastosCefGlueConfig.RemoteDebuggingPort;
			}

			initSettings.NoSandbox = RamphastosCefGlueConfig.NoSandbox;
		}

		// This must follow ExecuteProcess returning -1 and use the same args and app instance.
		CefRuntime.Initialize(cefMainArgs, initSettings, belvanoCefApp,
		                      IntPtr.Zero);
		
		PlatformPostCefInit();

		return exitCode;
	}

	public void Shutdown(bool forceShutDown = false)
	{
		// Each call releases one client. forceShutDown stops CEF even when other clients remain.
		lock (CefClientsCountLock)
		{
			cefClientsCount--;
			if (cefClientsCount == 0 || forceShutDown)
			{
				CefRuntime
					.Shutdown(); // shutdown runtime (release framework - browser and frame instances MUST be released before this call)
			}
		}
	}

	/// <summary>
	/// Gets called after CEF was initialized.
	/// </summary>
	protected virtual void PlatformPostCefInit()
	{
	}

	/// <summary>
	/// Runs on a thread-pool thread. Environment.Exit ends the whole process at once.
	/// </summary>
	private static void CheckHostProcessStopped(object state)
	{
		if (timer != null && !ProcessExists(mainProcessId))
		{
			Environment.Exit(-1);
		}
	}

	private static bool ProcessExists(int id)
	{
		// Scans every process on the machine on each timer tick.
		return Process.GetProcesses()
		              .Any(x => x.Id == id);
	}

	public void Dispose()
	{
		CefRuntime.Shutdown();
	}

	protected virtual void PlatformEarlyStage()
	{
	}

	protected virtual void PlatformInitialize()
	{
	}

	protected virtual void PlatformShutdown()
	{
	}

	protected virtual void PlatformRunMessageLoop()
	{
	}
}
