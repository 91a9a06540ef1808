/*
 * Launches the helper processes the rich client needs at startup, each on a local port, and
 * publishes their ports, running flags and start tasks on the shared application client object. A
 * local settings server is set up first. Every other service is built by a factory handed to
 * PrePostDbConnectionSubProcessInit.CreateAfterPreamble, with the settings server's pre-DB task as
 * the preamble, and only when the client's Require flags ask for it. Backends find their frontend
 * by polling task properties that the frontends publish on the application client. The inits form
 * a login-required group and a not-required group whose pre-DB tasks are exposed, and each group's
 * post-DB step runs once the user DB connection reports it is initialised.
 */
using Selratia.Framework.Interfaces;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using System;
using System.Threading;
using System.Reflection;
using System.IO;
using System.Threading.Tasks;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.WinForms.Services;
using Selratia.Framework.Abstractions.Logging;
using Selratia.Framework.WindowsProcess;

namespace Selratia.Startup.Main;

/// <summary>
/// All dependencies come through the primary constructor. The application client is both read
/// (Require flags, API key, settings URL, frontend tasks and URLs) and written (ports, running
/// flags, start tasks, grouped tasks) from several background tasks.
/// </summary>
public class SubProcessRunner(
    IColibriLogger log,
    IApplicationRichClient applicationRichClient,
    IConfigurationManager configManager,
    ILogLevelRetriever logLevelRetriever,
    ILocalSettingsWriteService localSettingsWriteService,
    IUserDbConnection userDbConnection)
{

    /// <summary>
    /// Public entry point. It returns as soon as the startup graph is wired and the tasks are
    /// scheduled; the processes come up in the background, and callers observe progress through the
    /// task properties set on the application client.
    /// </summary>
    public void TriggerChildProcessesStart(ChildProcessRunner childProcessRunner, CancellationToken ct = default)
    {
        StartChildProcesses(childProcessRunner, ct);
    }

    private async Task WaitUntilDbConnectionIsSetAsync(CancellationToken ct)
    {
        // Poll interval. With 200 ms, a connection that becomes ready 1 s after the call is
        // noticed within about five polls.
        var busyWaitPeriod = TimeSpan.FromMilliseconds(200);
        // The flag is re-read on every pass because another component sets it. If it never becomes
        // true, the loop only ends through cancellation, which makes Task.Delay throw and the
        // returned task end as cancelled.
        while (!userDbConnection.DbConnectionInitialised)
        {
            await Task.Delay(busyWaitPeriod, ct)
                .ConfigureAwait(false);
        }
    }

    /// <summary>
    /// Wires the whole startup graph synchronously. No process start is awaited here, so exceptions
    /// from individual services surface only in their tasks, not to the caller.
    /// </summary>
    private void StartChildProcesses(ChildProcessRunner childProcessRunner, CancellationToken ct = default)
    {
        // The executing assembly's folder is the working directory for every child. A null folder
        // aborts the whole startup before anything is launched.
        var workingDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)
                               ?? throw new Exception("Can not get the current workingDirectory");

        // Set up first because every other init below uses its pre-DB task as the preamble.
        var taskLocalSettingsServer = StartLocalSettingsServer(childProcessRunner, workingDirectory, ct);

        // Wraps one service's start method. The condition is only checked inside the factory that
        // CreateAfterPreamble receives, and a false condition yields DoNothing instead of calling
        // mkInit.
        PrePostDbConnectionSubProcessInit CreateIf(bool condition, Func<ChildProcessRunner, string, CancellationToken, PrePostDbConnectionSubProcessInit> mkInit)
            => PrePostDbConnectionSubProcessInit.CreateAfterPreamble(taskLocalSettingsServer.PreDbConnectionTask,
                () => condition
                    ? mkInit(childProcessRunner, workingDirectory, ct)
                    : PrePostDbConnectionSubProcessInit.DoNothing);

        // Same as CreateIf but with no condition, used for the platform services frontend, which
        // the DB login path depends on.
        PrePostDbConnectionSubProcessInit CreateAlways(Func<ChildProcessRunner, string, CancellationToken, PrePostDbConnectionSubProcessInit> mkInit)
            => PrePostDbConnectionSubProcessInit.CreateAfterPreamble(taskLocalSettingsServer.PreDbConnectionTask,
                () => mkInit(childProcessRunner, workingDirectory, ct));
        
        
        // set up the init of the processes with PreDbConnections 
        var bnDBackend = CreateIf(applicationRichClient.RequireBrandAndDesign, StartBdBackend);
        // The backend inits created just above may start polling for their frontend's task before
        // these frontend inits have published it; SaveAwait tolerates that by waiting while the
        // property is still null.
        var taskBrandAndDesignFrontend = CreateIf(applicationRichClient.RequireBrandAndDesign, StartBdFrontend);
        var taskColorHubBackend = CreateIf(applicationRichClient.RequireColorHub, StartColorHubBackend);
        var taskColorHubFrontend = CreateIf(applicationRichClient.RequireColorHub, StartColorHubFrontend);
        // Created unconditionally because the platform services backend, and so the login chain,
        // waits on this frontend's pre-DB task.
        var taskPlatformServicesFrontend = CreateAlways(StartPlatformServicesFrontend);
        var taskWebMatchingBackend = CreateIf(applicationRichClient.RequireMatching, StartWebMatchingBackend);
        var taskWebMatchingFrontend = CreateIf(applicationRichClient.RequireMatching, StartWebMatchingFrontend);
        // The colorant set manager and web matching inits, like the scientific engine one, only
        // reserve and publish a port; no process is launched for them here.
        var taskColorantSetManagerFrontend = CreateIf(applicationRichClient.RequireMatching, StartColorantSetManagerFrontend);
        var taskColorantSetManagerBackend = CreateIf(applicationRichClient.RequireMatching, StartColorantSetManagerBackend);
        var evaluationBackend = CreateIf(applicationRichClient.RequireEvaluation, StartEvaluationBackend);
        var taskEvaluationFrontend = CreateIf(applicationRichClient.RequireEvaluation, StartEvaluationFrontend);
        // The flag name is used exactly as the client interface declares it.
        var taskScientificEngineBackend = CreateIf(applicationRichClient.RequirescientificEngine, StartScientificEngineBackend);
        
        // UserDb access always requires PlatformServices
        var preDbConnectionChainRequiredForLogin = PrePostDbConnectionSubProcessInit.CreateAfterPreamble(
            taskPlatformServicesFrontend.PreDbConnectionTask,
            () => StartPlatformServicesBackend(childProcessRunner, workingDirectory, ct));
        
        // the settings must already be started if we branch out here with the combination
        var allRequiredForLoginInit = PrePostDbConnectionSubProcessInit.Combine([
            taskLocalSettingsServer, 
            taskColorHubBackend, 
            bnDBackend,
            evaluationBackend,
            preDbConnectionChainRequiredForLogin]);
        
        // Besides the settings server and the platform services chain, this group holds the
        // ColorHub, brand and design, and evaluation backends. Each of those awaits its frontend's
        // start task, so login readiness also depends on those frontends having started.
        applicationRichClient.RequiredForLoginSubProcessTasks = allRequiredForLoginInit.PreDbConnectionTask;

        
        // these are needed by the system, but are independent of DB connection setup
        var allNotRequiredForLoginInit = PrePostDbConnectionSubProcessInit.Combine([
            taskColorHubFrontend,
            taskBrandAndDesignFrontend,
            taskPlatformServicesFrontend,
            taskWebMatchingBackend,
            taskWebMatchingFrontend,
            taskColorantSetManagerBackend,
            taskColorantSetManagerFrontend,
            taskEvaluationFrontend,
            taskScientificEngineBackend
        ]);
        
        // Exposed separately so the client can wait on login-relevant services without also
        // waiting for these.
        applicationRichClient.NotRequiredForLoginSubProcessTasks = allNotRequiredForLoginInit.PreDbConnectionTask;
        
        // wait until user db connection set and then run the post DB connection preamble
        _ = Task.Run(() =>
            WaitUntilDbConnectionIsSetAsync(ct).ContinueWith(connectionSetTask =>
            {
                // A cancelled or faulted wait means the DB never became usable, so no post-DB
                // steps run at all.
                if (!connectionSetTask.IsCompletedSuccessfully) return;
                
                // Started without awaiting; each combined init decides, from its own pre-DB
                // outcome, whether to run its post-DB step.
                allRequiredForLoginInit.RunPostDbConnectionIfPreCompletedSuccessfullyAsync();
                allNotRequiredForLoginInit.RunPostDbConnectionIfPreCompletedSuccessfullyAsync();
            }, ct), ct);
    }

    /// <summary>
    /// Builds a process's command line from the port picked for that attempt, so every retry gets
    /// arguments that match its port.
    /// </summary>
    private delegate string CreateCmdArgs(int port);
    
    /// <summary>
    /// Starts one child process and reports the port it listens on through setActualPortAction. A
    /// debug port in configuration wins and skips launching entirely; otherwise a forced or free
    /// port is used and the process is started with restart handling.
    /// </summary>
    private async Task StartAsync(
        ChildProcessRunner childProcessRunner,
        CreateCmdArgs createCmdArgs,
        string workingDirectory,
        string debugPortConfigKey,
        string forcePortConfigKey,
        Action<int> setActualPortAction,
        string exePath)
    {
        // GetNextAvailablePort is evaluated as the default argument on every call, even when the
        // forced-port setting exists and is returned instead.
        int GetPort() => configManager.GetSettingAsInt(forcePortConfigKey, GetNextAvailablePort());
        
        // attempt to find debug port configured in config files
        if (int.TryParse(configManager.GetSetting(debugPortConfigKey), out var debugPort))
        {
            // With a parseable debug port the service is only recorded as running on that port and
            // no process is started, so anything already listening there is used as is.
            setActualPortAction(debugPort);
            return;
        }
        
        // Captured by the retry lambda and overwritten on each attempt, so after the retries it
        // holds the port of the last attempt, which is the one logged and published.
        var port = -1;
        // Shared by every restart of this one process because the handler closes over it; each
        // StartAsync call gets its own counter.
        var restartCounter = 0;
        // Invoked by the runner when the child is restarted automatically, and lets the handler
        // stop further restarts through the options object.
        void RestartHandler(IChildProcessRestartOptions options)
        {
            restartCounter++;
            log.WarnFormat("Restarted app '{0}' '{1}' times", exePath, restartCounter); 
            
            // Restarts are counted from 1, so restarts 1 to 12 are allowed and the 13th sets
            // ContinueRestarting to false.
            if (restartCounter > 12)
            {
                options.ContinueRestarting = false;
                log.ErrorFormat("Restarted app '{0}' '{1}' times - giving up.", exePath, restartCounter);
            }
        }
        
        // The lambda is handed to WithRetryAsync together with the count 12. Each invocation picks
        // a port, builds arguments and starts a fresh process.
        var childProcess = await childProcessRunner.WithRetryAsync(12, runner => {
            // A new port per attempt, so an attempt that failed on a port taken in the meantime
            // does not reuse it unless the forced-port setting pins it.
            port = GetPort();
            var cmdArgs = createCmdArgs.Invoke(port);
            var cph = runner
                .PrepareChildProcess(exePath, workingDirectory)
                .WithArguments(cmdArgs)
                .RestartAutomatically(RestartHandler);
            // Start is synchronous, so the lambda wraps its result in a completed task to fit the
            // asynchronous signature.
            return Task.FromResult<IChildProcess>(cph.Start());
        });

        // log
        if (childProcess.IsRunning)
        {   
            // The port is only published once the process reports running, so dependants reading
            // the port never see one for a dead process.
            log.InfoFormat("Started {0} on url {1}", exePath, port);
            setActualPortAction(port);
        }
        else
        {
            log.ErrorFormat("Port was null when attempting to start the process '{0}'.", exePath);
            // The handle is disposed before throwing so the failed process object is not leaked;
            // the exception then faults this StartAsync task and everything awaiting it.
            childProcess.Dispose();
            throw new Exception("Child process could not be started from " + exePath);
        }
    }

    private int GetNextAvailablePort() 
        => PortProvider.GetNextAvailablePort();

    /// <summary>
    /// The only service with a real post-DB step. Unlike the others, its StartAsync call is not
    /// wrapped in Task.Run, so its synchronous part, including a debug-port shortcut, runs on the
    /// calling thread.
    /// </summary>
    private PrePostDbConnectionSubProcessInit StartLocalSettingsServer(
        ChildProcessRunner childProcessRunner,
        string workingDirectory,
        CancellationToken ct = default)
    {
        // Throws before anything is launched, so a cancelled startup aborts StartChildProcesses at
        // this point.
        ct.ThrowIfCancellationRequested();

        // Read now, before the DB connection exists, and applied to the settings server only in
        // the post-DB step.
        var logLevel = logLevelRetriever.GetLogLevel();
        var apiKey = applicationRichClient.ApiKeyLocalSettingsServer;
        // The arguments use the indexed configuration key form ApiKeys:0:Owner and ApiKeys:0:Key,
        // so the server gets one key entry built from the client's settings-server API key.
        var task = StartAsync(
                        childProcessRunner, 
                        port => $"--urls=http://localhost:{port} --ApiKeys:0:Owner=local --ApiKeys:0:Key={apiKey}",
                        workingDirectory,
                        DebugConstants.DebugSettingServicePortKey,
                        DebugConstants.ForceSettingServicePort,
                        actualPort =>
                        {
                            // The port is stored first and the running flag second, so readers
                            // that check the flag find the port already set.
                            applicationRichClient.ExternalPortSettingsService = actualPort;
                            applicationRichClient.SettingServiceRunning = true; 
                            
                        }, 
                        ColibriPaths.Instance.ApplicationPath + "Colibri.Startup.SettingsServer.Local.exe");
       
        
       // Deferred as a factory so it only runs when the combined init triggers the post-DB phase
       // after the DB connection is up.
       var postDbConnection = () => localSettingsWriteService.OverrideColibriLoggingLevelAsync(logLevel, ct);
       
       return new PrePostDbConnectionSubProcessInit(task, postDbConnection);
    }

    /// <summary>
    /// Waits for the ColorHub frontend start task, then starts the backend with the frontend's URL.
    /// Its post-DB step is a completed no-op.
    /// </summary>
    private PrePostDbConnectionSubProcessInit StartColorHubBackend(
        ChildProcessRunner childProcessRunner,
        string workingDirectory,
        CancellationToken ct = default)
    {
        // run the complete startup preamble in separate task
        var startTask = Task.Run(async () =>
        {
            // await until the frontend is started
            await SaveAwait(() => applicationRichClient.ColorHubFrontendTask, ct).ConfigureAwait(false);
            // The settings values are read only after the frontend has been awaited, unlike most
            // other backends, which read them before waiting.
            var settingsServerApiKey = applicationRichClient.ApiKeyLocalSettingsServer;
            var settingsServerUrl = applicationRichClient.ExternalUrlSettingsService;
            // Read only after the frontend task has completed, which is what the wait above exists
            // to guarantee.
            var frontendUrl = applicationRichClient.ExternalUrlColorHubFrontend;
            await StartAsync(childProcessRunner,
                port => $"--urls http://localhost:{port} --SettingsServer_ApplicationUri {settingsServerUrl} --SettingsServer_ApiKey {settingsServerApiKey} --ColorHubFrontendUrl {frontendUrl}",
                workingDirectory,
                DebugConstants.DebugColorHubBackendPort,
                DebugConstants.ForceColorHubBackendPort,
                actualPort =>
                {
                    applicationRichClient.ExternalPortColorHubBackend = actualPort;
                    applicationRichClient.ColorHubBackendRunning = true; 
                    
                }, 
                ColibriPaths.Instance.ApplicationPath + "Colibri.Startup.ColorHub.exe");
        }, ct);
       
        // set pre timeout database connection subsystem startup task
        var postDbConnection = () => PrePostDbConnectionSubProcessInit.CreateWithCancellation(ct, () => new PrePostDbConnectionSubProcessInit(startTask, () => Task.CompletedTask));
       
        // return the task directly
        return postDbConnection();
    }

    /// <summary>
    /// Waits 1 s before launching and publishes its start task on the client so the matching
    /// backend can wait for it; the delay task itself serves as the preamble of the returned init.
    /// </summary>
    private PrePostDbConnectionSubProcessInit StartColorHubFrontend(ChildProcessRunner childProcessRunner, string workingDirectory, CancellationToken ct = default)
    {
        // run the complete startup preamble in separate task
        
        Task delay = Task.Delay(TimeSpan.FromSeconds(1), ct);
        // If the delay is cancelled, awaiting it throws and this task ends without starting the
        // process.
        Task startTask = Task.Run(async () =>
        {
            await delay;
            
            // Here the settings values are read after the delay, whereas the platform services,
            // evaluation and brand and design frontends read them before theirs.
            var settingsServerApiKey = applicationRichClient.ApiKeyLocalSettingsServer;
            var settingsServerUrl = applicationRichClient.ExternalUrlSettingsService;
            
            await StartAsync(childProcessRunner,
                port => $"--port {port} --urls http://localhost:{port} --settings-service-url {settingsServerUrl} --SettingsServer_ApplicationUri {settingsServerUrl} --SettingsServer_ApiKey {settingsServerApiKey}  ",
                workingDirectory,
                DebugConstants.DebugColorHubFrontendPort,
                DebugConstants.ForceColorHubFrontendPort,
                actualPort =>
                {
                    applicationRichClient.ExternalPortColorHubFrontend = actualPort;
                    applicationRichClient.ColorHubFrontendRunning = true; 
                    
                }, 
                ColibriPaths.Instance.ApplicationPath + "Colibri.ColorHub.Frontend.exe");
        }, ct);
        // Published synchronously before returning, so the backend's SaveAwait polling sees it as
        // soon as this factory has run.
        applicationRichClient.ColorHubFrontendTask = startTask;
        
        // set pre timeout database connection subsystem startup task
            var postDbConnection = () => PrePostDbConnectionSubProcessInit.CreateAfterPreamble(
                delay, () => new PrePostDbConnectionSubProcessInit(
                    startTask, 
                    () => Task.CompletedTask));
       
        // return the task directly
        return postDbConnection();
    }

    /// <summary>
    /// Waits for the platform services frontend's start task before launching. It is reached only
    /// through the login chain, so the DB login path depends on both platform services processes.
    /// </summary>
    private PrePostDbConnectionSubProcessInit StartPlatformServicesBackend(ChildProcessRunner childProcessRunner,
        string workingDirectory, CancellationToken ct = default)
    {
        // run the complete startup preamble in separate task
        var startTask = Task.Run(async () =>
        {
            var settingsServerApiKey = applicationRichClient.ApiKeyLocalSettingsServer;
            var settingsServerUrl = applicationRichClient.ExternalUrlSettingsService;
            // await until the frontend is started
            await SaveAwait(() => applicationRichClient.PlatformServicesFrontendTask, ct).ConfigureAwait(false);
            // Unlike the other executables, this one lives in a subfolder and its path is built
            // with Path.Combine. The other paths rely on ApplicationPath already ending in a
            // separator, because they use plain string concatenation.
            await StartAsync(childProcessRunner,
                port => $"--urls http://localhost:{port} --SettingsServer_ApplicationUri {settingsServerUrl} --SettingsServer_ApiKey {settingsServerApiKey}",
                workingDirectory,
                DebugConstants.DebugPlatformServicesBackendPort,
                DebugConstants.ForcePlatformServicesBackendPort,
                actualPort =>
                {
                    applicationRichClient.ExternalPortPlatformServicesBackend = actualPort;
                    applicationRichClient.PlatformServicesBackendRunning = true; 
                    
                }, 
                Path.Combine(ColibriPaths.Instance.ApplicationPath, "platformsvc", "Colibri.PlatformServices.Startup.exe"));
        }, ct);
       
        // set pre timeout database connection subsystem startup task
        var postDbConnection = () => PrePostDbConnectionSubProcessInit.CreateWithCancellation(ct, () => new PrePostDbConnectionSubProcessInit(startTask, () => Task.CompletedTask));
       
        // return the task directly
        return postDbConnection();
    }

    /// <summary>
    /// Same pattern as the other frontends, but with an 8 s delay; the login chain waits on this
    /// delay too, through the returned init's preamble.
    /// </summary>
    private PrePostDbConnectionSubProcessInit StartPlatformServicesFrontend(ChildProcessRunner childProcessRunner,
        string workingDirectory, CancellationToken ct = default)
    {
        // run the complete startup preamble in separate task
        Task delay = Task.Delay(TimeSpan.FromSeconds(8), ct);
        Task startTask = Task.Run(async () =>
        {
            var settingsServerApiKey = applicationRichClient.ApiKeyLocalSettingsServer;
            var settingsServerUrl =
                applicationRichClient.ExternalUrlSettingsService;
            // The settings values were read before this wait, so they reflect the client state at
            // the moment the task began.
            await delay;
            await StartAsync(childProcessRunner,
                port => $"--port {port} --urls http://localhost:{port} --settings-service-url {settingsServerUrl} --SettingsServer_ApplicationUri {settingsServerUrl} --SettingsServer_ApiKey {settingsServerApiKey}  ",
                workingDirectory,
                DebugConstants.DebugPlatformServicesFrontendPort,
                DebugConstants.ForcePlatformServicesFrontendPort,
                actualPort =>
                {
                    applicationRichClient.ExternalPortPlatformServicesFrontend = actualPort;
                    applicationRichClient.PlatformServicesFrontendRunning = true; 
                    
                }, 
                ColibriPaths.Instance.ApplicationPath + "Colibri.Produce.ProductionAssessment.Frontend.exe");
        }, ct);
        // The platform services backend polls this property through SaveAwait.
        applicationRichClient.PlatformServicesFrontendTask = startTask;
        
        // set pre timeout database connection subsystem startup task
            var postDbConnection = () => PrePostDbConnectionSubProcessInit.CreateAfterPreamble(delay, () => new PrePostDbConnectionSubProcessInit(startTask, () => Task.CompletedTask));
       
        // return the task directly
        return postDbConnection();
    }
    
    /// <summary>
    /// Only reserves a port and publishes it on the client; no process is started. The debug
    /// setting is used as the port, or else the next free port, which is computed either way.
    /// </summary>
    private PrePostDbConnectionSubProcessInit StartScientificEngineBackend(ChildProcessRunner childProcessRunner, string workingDirectory, CancellationToken ct = default)
    {
        var port = configManager.GetSettingAsInt(DebugConstants.DebugScientificEngineBackend, GetNextAvailablePort());
        applicationRichClient.ExternalPortScientificEngineBackend = port;
        // DoNothing is wrapped with the token like the real starters, so this init fits the same
        // combine and post-DB flow.
        return PrePostDbConnectionSubProcessInit.CreateWithCancellation(ct, () => PrePostDbConnectionSubProcessInit.DoNothing);
    }
    
    /// <summary>
    /// Port reservation only, following the same rule as the scientific engine init above.
    /// </summary>
    private PrePostDbConnectionSubProcessInit StartWebMatchingBackend(ChildProcessRunner childProcessRunner, string workingDirectory, CancellationToken ct = default)
    {
        var port = configManager.GetSettingAsInt(DebugConstants.DebugWebMatchingBackendPort, GetNextAvailablePort());
        applicationRichClient.ExternalPortWebMatchingBackend = port;
        return PrePostDbConnectionSubProcessInit.CreateWithCancellation(ct, () => PrePostDbConnectionSubProcessInit.DoNothing);
    }

    /// <summary>
    /// Port reservation only; the frontend port is published for others to use.
    /// </summary>
    private PrePostDbConnectionSubProcessInit StartWebMatchingFrontend(ChildProcessRunner childProcessRunner, string workingDirectory, CancellationToken ct = default)
    {
        var port = configManager.GetSettingAsInt(DebugConstants.DebugWebMatchingFrontendPort, GetNextAvailablePort());
        applicationRichClient.ExternalPortWebMatchingFrontend = port;
        return PrePostDbConnectionSubProcessInit.CreateWithCancellation(ct, () => PrePostDbConnectionSubProcessInit.DoNothing);
    }

    /// <summary>
    /// Port reservation only; no process is launched.
    /// </summary>
    private PrePostDbConnectionSubProcessInit StartColorantSetManagerFrontend(ChildProcessRunner childProcessRunner, string workingDirectory, CancellationToken ct = default)
    {
        var port = configManager.GetSettingAsInt(DebugConstants.DebugColorantSetManagerFrontendPort, GetNextAvailablePort());
        applicationRichClient.ExternalPortColorantSetManagerFrontend = port;
        return PrePostDbConnectionSubProcessInit.CreateWithCancellation(ct, () => PrePostDbConnectionSubProcessInit.DoNothing);
    }

    /// <summary>
    /// Port reservation only; no process is launched.
    /// </summary>
    private PrePostDbConnectionSubProcessInit StartColorantSetManagerBackend(ChildProcessRunner childProcessRunner, string workingDirectory, CancellationToken ct = default)
    {
        var port = configManager.GetSettingAsInt(DebugConstants.DebugColorantSetManagerBackendPort, GetNextAvailablePort());
        applicationRichClient.ExternalPortColorantSetManagerBackend = port;
        return PrePostDbConnectionSubProcessInit.CreateWithCancellation(ct, () => PrePostDbConnectionSubProcessInit.DoNothing);
    }

    /// <summary>
    /// Waits for the evaluation frontend's start task and then passes the frontend URL to the
    /// backend. Its post-DB step is a completed no-op.
    /// </summary>
    private PrePostDbConnectionSubProcessInit StartEvaluationBackend(
        ChildProcessRunner childProcessRunner,
        string workingDirectory,
        CancellationToken ct = default)
    {
        // run the complete startup preamble in separate task
        var startTask = Task.Run(async () =>
        {
            var settingsServerApiKey = applicationRichClient.ApiKeyLocalSettingsServer;
            var settingsServerUrl = applicationRichClient.ExternalUrlSettingsService;
            // await until the frontend is started
            await SaveAwait(() => applicationRichClient.EvaluationFrontendTask, ct).ConfigureAwait(false);
            // Read only after the frontend task has completed, so its port setter has already run.
            var frontendUrl = applicationRichClient.ExternalUrlEvaluationFrontend;
            await StartAsync(childProcessRunner,
                port => $"--urls http://localhost:{port} --SettingsServer_ApplicationUri {settingsServerUrl} --SettingsServer_ApiKey {settingsServerApiKey} --EvaluationFrontendUrl {frontendUrl}",
                workingDirectory,
                DebugConstants.DebugEvaluationBackendPort,
                DebugConstants.ForceEvaluationBackendPort,
                actualPort =>
                {
                    applicationRichClient.ExternalPortEvaluationBackend = actualPort;
                    applicationRichClient.EvaluationBackendRunning = true; 
                    
                }, 
                ColibriPaths.Instance.ApplicationPath + "Selvera.Evaluation.API.exe");
        }, ct);
       
        // set pre timeout database connection subsystem startup task
        var postDbConnection = () => PrePostDbConnectionSubProcessInit.CreateWithCancellation(ct, () => new PrePostDbConnectionSubProcessInit(startTask, () => Task.CompletedTask));
       
        // return the task directly
        return postDbConnection();
    }
    
    /// <summary>
    /// Same 1 s delayed-start pattern as the ColorHub frontend, and it publishes its task for the
    /// evaluation backend to await.
    /// </summary>
    private PrePostDbConnectionSubProcessInit StartEvaluationFrontend(ChildProcessRunner childProcessRunner, string workingDirectory, CancellationToken ct = default)
    {
        // run the complete startup preamble in separate task
        
        Task delay = Task.Delay(TimeSpan.FromSeconds(1), ct);
        Task startTask = Task.Run(async () =>
        {
            var settingsServerApiKey = applicationRichClient.ApiKeyLocalSettingsServer;
            var settingsServerUrl =
                applicationRichClient.ExternalUrlSettingsService;
            await delay;
            await StartAsync(childProcessRunner,
                port => $"--port {port} --urls http://localhost:{port} --settings-service-url {settingsServerUrl} --SettingsServer_ApplicationUri {settingsServerUrl} --SettingsServer_ApiKey {settingsServerApiKey}  ",
                workingDirectory,
                DebugConstants.DebugEvaluationFrontendPort,
                DebugConstants.ForceEvaluationFrontendPort,
                actualPort =>
                {
                    applicationRichClient.ExternalPortEvaluationFrontend = actualPort;
                    applicationRichClient.EvaluationFrontendRunning = true; 
                    
                }, 
                ColibriPaths.Instance.ApplicationPath + "Selvera.Evaluation.Frontend.exe");
        }, ct);
        // The evaluation backend waits on this property before it builds its arguments.
        applicationRichClient.EvaluationFrontendTask = startTask;
        
        // set pre timeout database connection subsystem startup task
            var postDbConnection = () => PrePostDbConnectionSubProcessInit.CreateAfterPreamble(
                delay, () => new PrePostDbConnectionSubProcessInit(
                    startTask, 
                    () => Task.CompletedTask));
       
        // return the task directly
        return postDbConnection();
    }

    /// <summary>
    /// Waits for the brand and design frontend's start task and then starts the backend with that
    /// frontend's URL.
    /// </summary>
    private PrePostDbConnectionSubProcessInit StartBdBackend(
        ChildProcessRunner childProcessRunner,
        string workingDirectory,
        CancellationToken ct = default)
    {
        // run the complete startup preamble in separate task
        var startTask = Task.Run(async () =>
        {
            var settingsServerApiKey = applicationRichClient.ApiKeyLocalSettingsServer;
            var settingsServerUrl = applicationRichClient.ExternalUrlSettingsService;
            // await until the frontend is started
            await SaveAwait(() => applicationRichClient.BrandAndDesignFrontendTask, ct);
            // Read only after the frontend has been awaited, so the URL reflects the frontend's
            // published port.
            var frontendUrl = applicationRichClient.ExternalUrlBrandAndDesignFrontend;
            await StartAsync(childProcessRunner,
                port => $"--urls http://localhost:{port} --SettingsServer_ApplicationUri {settingsServerUrl} --SettingsServer_ApiKey {settingsServerApiKey} --BrandAndDesignFrontendUrl {frontendUrl}",
                workingDirectory,
                DebugConstants.DebugBrandAndDesignBackendPort,
                DebugConstants.ForceBrandAndDesignBackendPort,
                actualPort =>
                {
                    applicationRichClient.ExternalPortBrandAndDesignBackend = actualPort;
                    applicationRichClient.BrandAndDesignBackendRunning = true; 
                    
                }, 
                ColibriPaths.Instance.ApplicationPath + "Colibri.BrandAndDesign.Backend.exe");
        }, ct);
       
        // set pre timeout database connection subsystem startup task
        var postDbConnection = () => PrePostDbConnectionSubProcessInit.CreateWithCancellation(ct, () => new PrePostDbConnectionSubProcessInit(startTask, () => Task.CompletedTask));
       
        // return the task directly
        return postDbConnection();
    }
    
    /// <summary>
    /// Delayed-start frontend for brand and design. Its task is published so the backend created
    /// earlier can stop polling and await it.
    /// </summary>
    private PrePostDbConnectionSubProcessInit StartBdFrontend(
        ChildProcessRunner childProcessRunner,
        string workingDirectory,
        CancellationToken ct = default)
    {
        // run the complete startup preamble in separate task
        
        Task delay = Task.Delay(TimeSpan.FromSeconds(1), ct);
        Task startTask = Task.Run(async () =>
        {
            var settingsServerApiKey = applicationRichClient.ApiKeyLocalSettingsServer;
            var settingsServerUrl =
                applicationRichClient.ExternalUrlSettingsService;
            await delay;
            await StartAsync(childProcessRunner,
                port => $"--port {port} --urls http://localhost:{port} --settings-service-url {settingsServerUrl} --SettingsServer_ApplicationUri {settingsServerUrl} --SettingsServer_ApiKey {settingsServerApiKey}  ",
                workingDirectory,
                DebugConstants.DebugBrandAndDesignFrontendPort,
                DebugConstants.ForceBrandAndDesignFrontendPort,
                actualPort =>
                {
                    applicationRichClient.ExternalPortBrandAndDesignFrontend = actualPort;
                    applicationRichClient.BrandAndDesignFrontendRunning = true; 
                    
                }, 
                ColibriPaths.Instance.ApplicationPath + "Colibri.BrandAndDesign.Frontend.exe");
        }, ct);
        // Until this line runs, the backend's SaveAwait keeps seeing null and keeps polling.
        applicationRichClient.BrandAndDesignFrontendTask = startTask;
        
        // set pre timeout database connection subsystem startup task
            var postDbConnection = () => PrePostDbConnectionSubProcessInit.CreateAfterPreamble(
                delay, () => new PrePostDbConnectionSubProcessInit(
                    startTask, 
                    () => Task.CompletedTask));
       
        // return the task directly
        return postDbConnection();
    }

    /// <summary>
    /// Waits for a task that may not exist yet. It re-reads the getter every 200 ms until it
    /// returns a task, then awaits that task once.
    /// </summary>
    private async Task SaveAwait(Func<Task> delegateToGetTaskToWaitFor, CancellationToken ct = default)
    {
        // If cancellation is already requested when the loop checks, the method returns normally
        // without having awaited anything, and the caller goes on to start its process.
        while (!ct.IsCancellationRequested)
        {
            // Dirty hack:
            // This is the way we ensure that the startup order is such that 
            // we attempt to find the ports of the settings service and frontend
            // *before* we attempt to start the backend. Hence, we use the task
            // objects of each to sequentialize the startup sequence only.
            // Else, we will eventually fail to find debugPorts and there are
            // potential race conditions as described in issue #1370.
            var task = delegateToGetTaskToWaitFor();
            if (task != null)
            {
                // Awaited without the token. A fault in the awaited task propagates here, so a
                // failed frontend fails its backend's start task as well.
                await task.ConfigureAwait(false);
                break;
            }

            // A cancellation during this delay throws instead of returning, unlike the silent exit
            // at the loop check.
            await Task.Delay(TimeSpan.FromMilliseconds(200), ct)
                      .ConfigureAwait(false);
        }
    }
}
