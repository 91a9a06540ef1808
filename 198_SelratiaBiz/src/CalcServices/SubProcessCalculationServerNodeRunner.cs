/*
 * Starts and stops a separate calculation worker executable as a child process and reports its
 * status. The runner object and the status text live in the keeper object passed in, not in this
 * class, and start and stop change them only while holding the keeper's lock. Starting builds a
 * command line from the settings server URL, API key, platform, app lifetime id and the current
 * user's credentials, and it logs every line the worker writes to stdout. A failed start is
 * logged, and the runner is disposed and cleared, so the running check goes back to false.
 */
#region namspace

using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Interfaces;
using Selratia.Framework.Synchronization;
using Selratia.Framework.WindowsProcess;
using System.Diagnostics;
using System.Reflection;

#endregion

namespace Selratia.Biz.CalcServices;

public class SubProcessCalculationServerNodeRunner : ICalculationServiceRunner
{
    #region fields

    private readonly IColibriLoggerSingleton logger;
    private readonly IUserState userState;
    private readonly IApplicationRichClient applicationRichClient;
    private readonly IApplicationLifetimeIdProvider applicationLifetimeIdProvider;
    private readonly SubProcessCalculationServerNodeRunnerKeeper subProcessCalculationServerNodeRunnerKeeper;

    #endregion

    #region constructor

    public SubProcessCalculationServerNodeRunner(IColibriLoggerSingleton logger,
        IApplicationLifetimeIdProvider applicationLifetimeIdProvider, IApplicationRichClient applicationRichClient,
        SubProcessCalculationServerNodeRunnerKeeper subProcessCalculationServerNodeRunnerKeeper, IUserState userState)
    {
        this.logger = logger;
        this.applicationLifetimeIdProvider = applicationLifetimeIdProvider;
        this.applicationRichClient = applicationRichClient;
        this.subProcessCalculationServerNodeRunnerKeeper = subProcessCalculationServerNodeRunnerKeeper;
        this.userState = userState;

        // Every new instance sets the status in the keeper to "Created", replacing whatever status
        // the keeper held before.
        subProcessCalculationServerNodeRunnerKeeper.Status = "Created";
    }

    #endregion

    #region methods

    /// <summary>
    /// Reports running as soon as a runner object exists; a failed start clears the runner again.
    /// </summary>
    public bool AreServerAndNodeRunning()
    {
        var result = subProcessCalculationServerNodeRunnerKeeper.ChildProcessRunner != null;
        return result;
    }


    public void TryStartServerAndNode()
    {
        // Start and stop take the same lock, so a stop cannot dispose the runner while a start is
        // still building it, and the reverse.
        lock (subProcessCalculationServerNodeRunnerKeeper.ChildProcessRunnerLockObject)
        {
            try
            {
                subProcessCalculationServerNodeRunnerKeeper.Status = "Starting up worker ...";
                this.logger.InfoFormat(subProcessCalculationServerNodeRunnerKeeper.Status);

                // Arguments are built before the runner exists, so a missing user connection
                // throws before AreServerAndNodeRunning can report true.
                var arguments = CreateArguments();

                // The runner is stored before the process starts; a failure later in this block
                // disposes and clears it in the catch below.
                this.subProcessCalculationServerNodeRunnerKeeper.ChildProcessRunner = new ChildProcessRunner();
                // The worker is expected in a "calcworker" folder next to this assembly, and the
                // assembly folder is also given to the child process runner along with the
                // executable path.
                var baseDirOfCurrentAssembly = System.IO.Path.GetDirectoryName(
                    Assembly.GetExecutingAssembly().Location);
                if (baseDirOfCurrentAssembly == null)
                {
                    throw new Exception($"Could not get location.");
                }
                var calcWorkerProcessExecutableFullName = Path.Combine(baseDirOfCurrentAssembly, "calcworker", "Selratia.Startup.CalculationWorker.exe");
                this.logger.DebugFormat("Trying to start sub process: {0}", calcWorkerProcessExecutableFullName);
                this.subProcessCalculationServerNodeRunnerKeeper.ChildProcessRunner
                    .PrepareChildProcess(calcWorkerProcessExecutableFullName, baseDirOfCurrentAssembly)
                    .WithArguments(arguments)
                    .WithStdOutReader(EventHandler).Start();

                subProcessCalculationServerNodeRunnerKeeper.Status = "Worker is running.";
                this.logger.InfoFormat(subProcessCalculationServerNodeRunnerKeeper.Status);
            }
            catch (Exception e)
            {
                // The exception is not rethrown; callers learn about the failure only through
                // AreServerAndNodeRunning returning false and the last status text.
                this.logger.Error("Could not start sub process.", e);
                this.subProcessCalculationServerNodeRunnerKeeper.ChildProcessRunner?.Dispose();
                this.subProcessCalculationServerNodeRunnerKeeper.ChildProcessRunner = null;
            }
        }
    }


    private void EventHandler(object sender, DataReceivedEventArgs e)
    {
        // This runs for each stdout line of the worker, and logging errors are caught here so they
        // do not escape the output-reading callback. Data is null when the stream closes.
        try
        {
            this.logger.InfoFormat("CalcWorker: '{0}'", e.Data);
        }
        catch (Exception exception)
        {
            this.logger.Error(exception);
        }
    }

    private string CreateArguments()
    {
        // The URL settings and API key are put into the command line unquoted, while the user id
        // and password are quoted after escaping.
        var extUriSet = applicationRichClient.ExternalUrlSettingsService;
        var apiKey = applicationRichClient.ApiKeyLocalSettingsServer;
        var platformOid = userState.GetSettingsDto().PlatformId;
        var appId = applicationLifetimeIdProvider.GetAppLifetimeId().ToString();
        var currentUserConnection = userState.GetCurrentUserDbConnection();
        if (currentUserConnection == null)
        {
            throw new Exception("Could not get current user db connection.");
        }
        // Both values are placed inside double quotes, so embedded quotes are escaped first. For
        // example, ab"c becomes ab\"c.
        var userId = EscapeQuotes(currentUserConnection.ColibriUserId);
        var encryptedPassword = EscapeQuotes(currentUserConnection.ColibriEncryptedPassword);

        var arguments = $"--SettingsServer_ApplicationUri {extUriSet} " +
                        $"--SettingsServer_ApiKey {apiKey} " +
                        $"--platform {platformOid} " +
                        $"--lifetimeid {appId} " +
                        $" --username \"{userId}\" --password \"{encryptedPassword}\" " +
                        $" --ForceColibriInMemoryQueue true ";
        return arguments;
    }

    private static string EscapeQuotes(string value)
    {
        // A null value stays null, and it then shows as an empty string inside the quoted
        // argument.
        return value?.Replace("\"", "\\\"");
    }

    public void TryStopServerAndNode()
    {
        lock (subProcessCalculationServerNodeRunnerKeeper.ChildProcessRunnerLockObject)
        {
            subProcessCalculationServerNodeRunnerKeeper.Status = "Stopping worker ...";
            // With no runner present, only the two status updates take effect.
            this.subProcessCalculationServerNodeRunnerKeeper.ChildProcessRunner?.Dispose();
            this.subProcessCalculationServerNodeRunnerKeeper.ChildProcessRunner = null;
            subProcessCalculationServerNodeRunnerKeeper.Status = "Stopped";
        }
    }

    /// <summary>
    /// The server and the node share one status string, so both getters return the same text.
    /// </summary>
    public string GetServerStatusString()
    {
        return this.subProcessCalculationServerNodeRunnerKeeper.Status;
    }

    public string GetNodeStatusString()
    {
        return this.subProcessCalculationServerNodeRunnerKeeper.Status;
    }

    #endregion
}
