/*
 * Starts a local PDF creation service as a child process, or reuses one already running, and gives
 * callers its base URL and the secret it was started with. EnsureRunningAndGetBaseUrlAsync returns
 * the cached connection data while the process runs. Otherwise it takes the semaphore, checks
 * again and calls StartAsync, which tries ports from a list of available ones and stores the
 * process and connection data once a start succeeds. The process is set to restart automatically,
 * and its standard output is forwarded to the logger.
 */
using System.Reflection;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.WinForms.Services;
using Selratia.Framework.Synchronization;
using Selratia.Framework.WindowsProcess;
using Selratia.Services.Auth;

namespace Selratia.Ui.Forms.SingleReports;

public class PdfCreationRunner
{
    /// <summary>
    /// Immutable pair of the service base URL and the secret passed to the service at start.
    /// </summary>
    public class PdfConnectionData
    {
        public PdfConnectionData(string baseUri, string secret)
        {
            BaseUri = baseUri;
            Secret = secret;
        }

        public string BaseUri { get; }
        public string Secret { get; }
    }

    private readonly IColibriLoggerSingleton logger;
    private PdfConnectionData? connectionData;
    private readonly ChildProcessRunner childProcessRunner = new ChildProcessRunner();
    private IChildProcess? childProcess;
    private readonly SemaphoreSlimExtended semaphore = new SemaphoreSlimExtended();
    /// <summary>
    /// Limit on how long to wait for the semaphore before starting the service.
    /// </summary>
    private readonly TimeSpan timeOut = TimeSpan.FromMinutes(1);
    public PdfCreationRunner(IColibriLoggerSingleton logger)
    {
        this.logger = logger;
    }

    public async Task<PdfConnectionData> EnsureRunningAndGetBaseUrlAsync(CancellationToken ct = default)
    {
        // Fast path without locking; the same check repeats after the semaphore is taken so that
        // concurrent callers start only one process.
        if (childProcess is { IsRunning: true } && connectionData is not null) return connectionData;

        bool waitSuccess = false;
        try
        {
            waitSuccess = await semaphore.WaitAsync(timeOut, ct);

            if (childProcess is { IsRunning: true } && connectionData is not null) return connectionData;

            logger.Info("Starting PDF creation service.");
            await StartAsync(ct);
        }
        finally
        {
            // Release only when the wait actually acquired the semaphore.
            if (waitSuccess) semaphore.Release();
        }

        // Throws if StartAsync left no connection data behind.
        return connectionData ?? throw new Exception("Could not get PDF connect data.");
    }

    private async Task StartAsync(CancellationToken ct = default)
    {
        // The secret is the RandomBytes values joined with no separator; it is passed on the
        // command line and masked in the logs.
        var secret = string.Join("", SelratiaJwtService.RandomBytes(32));
        var portCounter = 0;
        var availablePorts = PortDetector.GetAvailablePorts(2000).ToArray();

        var workingDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) ?? throw new Exception("Could not find working directory");
        logger.DebugFormat("PDF service working directory: '{0}'", workingDirectory);
        var executablePath = Path.Combine(ColibriPaths.Instance.ApplicationPath, "pdfcreator", "Colibri.Startup.PdfCreator.exe");
        var initialStartupArgs = " --Secret=" + secret;
        logger.DebugFormat("PDF service executable path: '{0}'", executablePath);
        int port = -1;

        // Each attempt takes the next port. portCounter is incremented before use, so the first
        // attempt uses index 1 of availablePorts, and ElementAtOrDefault yields 0 once the list
        // runs out. Because port is captured by the lambda, after success it holds the port of the
        // attempt that produced the process.
        var childProcess = await childProcessRunner.WithRetryAsync(12, runner =>
        {
            port = availablePorts.ElementAtOrDefault(++portCounter);
            var serviceArgs = $"{initialStartupArgs} --urls=http://localhost:{port}";
            logger.DebugFormat("PDF creation service args: '{0}'", serviceArgs.Replace(secret, "***"));
            var restartCounter = 0;
            return Task.FromResult(
                runner.PrepareChildProcess(executablePath, workingDirectory)
                    .WithArguments(serviceArgs)
                    .RestartAutomatically(options =>
                    {
                        restartCounter++;
                        logger.WarnFormat("Restarted app '{0}' '{1}' times", executablePath, restartCounter);
                        // Auto-restart stops once the counter passes 12, that is, on the 13th
                        // restart.
                        if (restartCounter > 12)
                        {
                            options.ContinueRestarting = false;
                            logger.ErrorFormat("Restarted app '{0}' '{1}' times - giving up.", executablePath, restartCounter);
                        }
                    })
                    .WithStdOutReader((_, eventArgs) =>
                    {
                        logger.Info(eventArgs.Data);
                    })
                    .Start()
            );
        }).WaitAsync(ct);

        if (childProcess is not { IsRunning: true })
        {
            throw new Exception("Could not start PDF creation service.");
        }

        this.childProcess = childProcess;
        var url = $"http://localhost:{port}";

        logger.DebugFormat("PDF creation service running: '{0}'. Port: '{1}'", childProcess.IsRunning, port);
        logger.DebugFormat("PDF creation service URL: '{0}'", url);

        connectionData = new PdfConnectionData(url, secret);
    }
}
