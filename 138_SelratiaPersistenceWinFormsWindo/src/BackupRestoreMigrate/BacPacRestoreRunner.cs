/*
 * Restores a database from a bacpac by running an external restore executable that sits beside
 * this assembly and watching its output. A stream input is first copied to a randomly named
 * temporary file under the user configuration path, restored from that file and then deleted. The
 * file-path overload checks SQL Server compatibility and starts the tool with stdout and stderr
 * redirected, forwarding each line to the logger and to progress. While the tool runs, a simulated
 * progress task scaled by the file length runs alongside a loop that polls for stderr output. Any
 * stderr line ends in an exception, and on success a user-creation script may run for non-trusted
 * connections.
 */
using Selratia.Auth.Abstractions.InternalApiV1.Interfaces;

using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Reflection;
using System.Security.Cryptography;

namespace Selratia.Persistence.WinForms.Windows.BackupRestoreMigrate;

public class BacPacRestoreRunner : IBacPacRestoreRunner
{
    /// <summary>
    /// Dependencies from the constructor; none are reassigned later, so every call shares the same
    /// instances.
    /// </summary>
    private IColibriLoggerSingleton logger;
    private BacPacProgressSimulator bacPacProgressSimulator;
    private IColibriPaths colibriPaths;
    private IUserScripts userScripts;
    private ISqlScriptRunner sqlScriptRunner;
    private ISqlServerVersionCheck sqlServerVersionCheck;

    public BacPacRestoreRunner(IColibriLoggerSingleton logger,
                               BacPacProgressSimulator bacPacProgressSimulator,
                               IColibriPaths colibriPaths,
                               IUserScripts userScripts,
                               ISqlScriptRunner sqlScriptRunner,
                               ISqlServerVersionCheck sqlServerVersionCheck)
    {
        this.logger = logger;
        this.bacPacProgressSimulator = bacPacProgressSimulator;
        this.colibriPaths = colibriPaths;
        this.userScripts = userScripts;
        this.sqlScriptRunner = sqlScriptRunner;
        this.sqlServerVersionCheck = sqlServerVersionCheck;
    }

    #region IBacPacRestoreRunner implementation

    /// <summary>
    /// Stream overload: the restore tool is a separate process and can only read a file on disk, so
    /// the stream is written out first and the path overload does the work.
    /// </summary>
    public async Task<Tuple<bool, string>> DoRestoreAsync(
        IReadonlyColibriDbConnection userDbConnection,
        Stream bacpacStream,
        IProgress<ProgressInformation> progress,
        CancellationToken ct = default)
    {
        // The random name keeps concurrent restores from colliding in the shared user
        // configuration folder.
        var tempFileAbsolutePath = colibriPaths.UserConfigurationPath + "\\" + GetRandomFileName();
        try
        {
            var tempFile = File.Create(tempFileAbsolutePath);
            using (tempFile) // net48: FileStream has no DisposeAsync
            {
                await bacpacStream.CopyToAsync(tempFile, ct).ConfigureAwait(false);
                await tempFile.FlushAsync(ct);
                // The handle is closed before the tool starts so the other process can open the
                // file; the later dispose by using is then a no-op.
                tempFile.Close();
                return await DoRestoreAsync(userDbConnection, tempFileAbsolutePath, progress, ct).ConfigureAwait(false);
            }
        }
        finally
        {
            // Runs on success, failure and cancellation; a failed delete is only logged, so it
            // never hides the exception or result from the restore.
            try
            {
                if (File.Exists(tempFileAbsolutePath)) File.Delete(tempFileAbsolutePath);
            }
            catch (Exception exception)
            {
                logger.Error(exception);
            }
        }
    }

    /// <summary>
    /// 24 random bytes are a multiple of 3, so they encode to exactly 32 Base64 characters; '/' and
    /// '+' are swapped for '_' because '/' is a path separator in the resulting file name.
    /// </summary>
    private static string GetRandomFileName()
    {
        const int numBytes = 24;
        var randomBytes = new byte[numBytes];
        RandomNumberGenerator.Create().GetNonZeroBytes(randomBytes);
        var result = Convert.ToBase64String(randomBytes) + ".bacpac";

        return result
               .Replace('=', '_')
               .Replace('+', '_')
               .Replace('/', '_');
    }

    /// <summary>
    /// Reports failure in two ways: an incompatible server returns the checker's false tuple
    /// unchanged, while tool errors, a missing file or a missing executable throw. Only full
    /// success returns true with an empty message.
    /// </summary>
    public async Task<Tuple<bool, string>> DoRestoreAsync(
        IReadonlyColibriDbConnection userDbConnection,
        string bacpacFilePath,
        IProgress<ProgressInformation> progress,
        CancellationToken ct = default)
    {
        logger.InfoFormat("Starting BacPacRestoreRunner for connection '{0}'.", userDbConnection.DisplayName);

        var compatibility = await sqlServerVersionCheck.IsCompatibleAsync(ct).ConfigureAwait(false);
        if (!compatibility.Item1)
        {
            logger.InfoFormat("BacPacRestoreRunner aborted due to incompatible SQL Server version: '{0}'.", compatibility.Item2);
            return compatibility;
        }

        // Output handlers run on thread-pool threads while the polling loop reads this queue,
        // hence a concurrent collection.
        var errorKeeper = new ConcurrentQueue<string>();
        // Read before starting the process so that a missing bacpac fails without launching
        // anything.
        var fileSize = GetFileSize(bacpacFilePath);
        var startInfo = CreateProcessStartInfo(userDbConnection, bacpacFilePath);
        using var process = CreateProcess(startInfo);

        // Empty lines are skipped because the redirected stream also signals its end with a null
        // line.
        void OutputDataReceived(object sender, DataReceivedEventArgs e)
        {
            if (string.IsNullOrEmpty(e.Data)) return;
            logger.Info(e.Data);
            progress?.Report(new(e.Data, ProgressInfoType.Ok));
        }

        void ErrorDataReceived(object sender, DataReceivedEventArgs e)
        {
            if (string.IsNullOrEmpty(e.Data))
                return;
            logger.Error(e.Data);
            progress?.Report(new ProgressInformation(e.Data, ProgressInfoType.Error));
            // Every stderr line counts as a failure; the polling loop in CheckForErrorsAsync
            // watches this queue to stop waiting early.
            errorKeeper.Enqueue(e.Data);
        }

        process.OutputDataReceived += OutputDataReceived;
        process.ErrorDataReceived += ErrorDataReceived;

        StartProcess(process);

        // Any exception while waiting, including cancellation or a reported error, kills the tool
        // before rethrowing so it does not keep writing to the database.
        try
        {
            await WaitTillTheEndAsync(process, fileSize, errorKeeper, progress, ct).ConfigureAwait(false);
        }
        catch
        {
            KillProcess(process);
            throw;
        }
        logger.Info("BacPacRestoreRunner process finished.");

        process.OutputDataReceived -= OutputDataReceived;
        process.ErrorDataReceived -= ErrorDataReceived;

        // Second check for stderr lines that arrived after the polling loop had already seen the
        // process finish.
        if (!errorKeeper.IsEmpty) throw new(string.Concat(errorKeeper.Select(i => i + Environment.NewLine)));
        await AddColibriClientSqlUserIfRequiredAsync(userDbConnection, progress, ct).ConfigureAwait(false);
        logger.Info("BacPacRestoreRunner successful.");
        return new(true, string.Empty);
    }

    #endregion

    #region Implementation

    /// <summary>
    /// The length feeds the progress simulator; a missing file throws ArgumentException instead of
    /// returning zero.
    /// </summary>
    private long GetFileSize(string bacpacFilePath)
    {
        var fileInfo = new FileInfo(bacpacFilePath);
        if (!fileInfo.Exists) throw new ArgumentException("File '" + bacpacFilePath + "' not available.");
        return fileInfo.Length;
    }

    private async Task AddColibriClientSqlUserIfRequiredAsync(IReadonlyColibriDbConnection dbConnection,
                                                              IProgress<ProgressInformation> progress,
                                                              CancellationToken ct = default)
    {
        // Trusted connections get nothing; for the rest, the script is generated and run only when
        // the connection targets the default instance.
        if (dbConnection.IsTrustedSqlConnection) return;
        if (dbConnection.IsColibriDefaultSqlServerInstance)
        {
            logger.Debug("Adding 'ColibriClient' to created database.");
            var addScript = userScripts.CreateColibriClientSqlUser(dbConnection);
            await sqlScriptRunner.ExecuteScriptsAsync(dbConnection,
                                                      true,
                                                      new[] { addScript.ToString() },
                                                      timeOutFactor: null,
                                                      progress: progress,
                                                      ct: ct)
                                 .ConfigureAwait(false);
        }
    }

    /// <summary>
    /// The wait task and the simulated progress run concurrently off the same process task; the
    /// arguments 8 and 80 are passed through to the simulator unchanged.
    /// </summary>
    private async Task WaitTillTheEndAsync(
        Process process,
        long fileSize,
        ConcurrentQueue<string> errorKeeper,
        IProgress<ProgressInformation> progress,
        CancellationToken ct = default)
    {
        var processTask = process.WaitForExitAsync(ct);
        var progressUpdateTask = bacPacProgressSimulator.UpdateProgressAsync(processTask,
                                                                      fileSize,
                                                                      LiteralsResx.RESTORE_IS_WORKING,
                                                                      8,
                                                                      80,
                                                                      progress,
                                                                      ct);
        await CheckForErrorsAsync(processTask, errorKeeper, ct).ConfigureAwait(false);
        // CheckForErrorsAsync returns early as soon as stderr produced a line; throwing here skips
        // waiting for the restore tool to exit, and the caller kills a tool that keeps running.
        if (!errorKeeper.IsEmpty) throw new Exception(string.Concat(errorKeeper.Select(i => i + Environment.NewLine)));
        // If polling stopped because of cancellation, awaiting the wait task throws here, and the
        // caller then kills the process.
        await processTask.ConfigureAwait(false);
        await progressUpdateTask.ConfigureAwait(false);

        // Catches a cancellation that came after the tool had already exited.
        ct.ThrowIfCancellationRequested();
        // Detaches event raising and the async readers only after exit, so no output line is lost
        // before the caller unsubscribes its handlers.
        process.EnableRaisingEvents = false;
        process.CancelOutputRead();
        process.CancelErrorRead();
    }

    /// <summary>
    ///     Waits until the parent task completes or an error has been detected.
    /// </summary>
    /// <param name="parentTask">Task to check</param>
    /// <param name="errorKeeper">Container with strings issued by the process on stderr</param>
    /// <param name="ct">Cancellation token</param>
    private async Task CheckForErrorsAsync(Task parentTask,
                                           ConcurrentQueue<string> errorKeeper,
                                           CancellationToken ct = default)
    {
        try
        {
            while (!ct.IsCancellationRequested)
            {
                if (!errorKeeper.IsEmpty)
                {
                    logger.Info("Error detected, stop.");
                    return;
                }

                // Errors are checked before completion, so a tool that wrote to stderr and then
                // exited is still reported as failed.
                if (parentTask.IsCompleted || parentTask.IsCanceled || parentTask.IsFaulted) return;
                await Task.Delay(TimeSpan.FromSeconds(1), ct).ConfigureAwait(false);
            }
        }
        catch (OperationCanceledException)
        {
            // ignored
        }
    }

    /// <summary>
    /// HasExited is checked first, but the process can still exit before Kill, so any exception is
    /// logged and not thrown; the caller's original exception is the one rethrown.
    /// </summary>
    private void KillProcess(Process process)
    {
        try
        {
            if (process.HasExited) return;
            process.Kill();
            // Blocks without a timeout until the killed process has really ended.
            process.WaitForExit();
        }
        catch (Exception exception)
        {
            logger.Error(exception);
        }
    }

    /// <summary>
    /// The line readers can only start after Start, and they depend on the redirection flags set in
    /// CreateProcessStartInfo.
    /// </summary>
    private static void StartProcess(Process process)
    {
        process.Start();
        process.BeginOutputReadLine();
        process.BeginErrorReadLine();
    }

    private static Process CreateProcess(ProcessStartInfo startInfo) =>
        new()
        {
            StartInfo = startInfo,
            EnableRaisingEvents = true
        };

    /// <summary>
    /// Throws if the executable is absent; trusted connections pass their normal connection string,
    /// all others pass the privileged one.
    /// </summary>
    private ProcessStartInfo CreateProcessStartInfo(IReadonlyColibriDbConnection userDbConnection, string bacpacFilePath)
    {
        var currentDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)
                      ?? throw new Exception("Could not get location.");
        var restoreBacPacFilepath = currentDir + "\\"
                                               + "Colibri.Framework.SqlServer.BacPacBackupRestore.exe";
        logger.InfoFormat("BacPacRestoreRunner: '{0}'", restoreBacPacFilepath);

        if (!File.Exists(restoreBacPacFilepath)) throw new("Could not find file.");

        var conString = userDbConnection.IsTrustedSqlConnection
            ? userDbConnection.ConnectionString
            : userDbConnection.ConnectionStringPrivileged;

        return new()
        {
            // net48 has no ArgumentList: the three arguments quoted into one string.
            Arguments = "\"--mode=Restore\" \"--file=" + bacpacFilePath + "\" \"--connection=" + conString + "\"",
            WindowStyle = ProcessWindowStyle.Hidden,
            CreateNoWindow = true,
            UseShellExecute = false,
            FileName = restoreBacPacFilepath,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            WorkingDirectory = currentDir,
        };
    }

    #endregion
}
