/*
 * Writes a database export to a file while reporting estimated progress. DoBackupAsync first asks
 * the version check whether the server is compatible and returns that tuple unchanged if not.
 * Otherwise it runs BackupWorker on a thread-pool task with a SqlConnection built from the user
 * connection string and a newly created file stream. BacPacProgressSimulator reports alongside
 * that task, and the method reports 5, then 6 to 97, then 98 percent. Every exception is logged
 * and rethrown.
 */
using System;
using System.Data.Common;
using System.IO;
using System.Threading.Tasks;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Interfaces;
using Selratia.Framework.SqlServer;
using Selratia.Localization.Abstractions;
using Microsoft.Data.SqlClient;

namespace Selratia.Persistence.WinForms.Windows.BackupRestoreMigrate
{
    public class BacPacBackupRunner
    {
        private IColibriLoggerSingleton m_logger;
        private BacPacProgressSimulator m_bacPacProgressSimulator;
        private ISqlServerVersionCheck m_sqlServerVersionCheck;

        public BacPacBackupRunner(IColibriLoggerSingleton logger, BacPacProgressSimulator bacPacProgressSimulator, ISqlServerVersionCheck sqlServerVersionCheck)
        {
            m_logger = logger;
            m_bacPacProgressSimulator = bacPacProgressSimulator;
            m_sqlServerVersionCheck = sqlServerVersionCheck;
        }

        /// <summary>
        /// Returns (true, empty) on success, or the version check's own tuple when the server is
        /// incompatible. Other failures are thrown rather than returned, and progress may be null.
        /// </summary>
        public async Task<Tuple<bool, string>> DoBackupAsync(string backupFileName, IReadonlyColibriDbConnection userDbConnection, IProgress<ProgressInformation>? progress, System.Threading.CancellationToken ct = default)
        {
            try
            {
                m_logger.Info("Starting BacPacBackupRunner");
                // Do SQL server version (i.e. both file formats are compatible) check
                var result = await m_sqlServerVersionCheck.IsCompatibleAsync(ct).ConfigureAwait(false);
                // Item1 false means incompatible; Item2 holds the reason, which is logged and
                // handed back to the caller as it is.
                if (!result.Item1)
                {
                    m_logger.InfoFormat("BacPacBackupRunner aborted due to incompatible SQL Server version: '{0}'.", result.Item2);
                    return result;
                }
                // Connect to database
                var connection = new SqlConnection(userDbConnection.ConnectionString);

                // Show and update progress bar
                progress?.Report(new ProgressInformation(LiteralsResx.IN_PROGRESS, ProgressInfoType.Ok, 5));
                // Task.Run moves the synchronous ExecuteBackup call off the calling thread, so the
                // simulator can keep reporting while it works.
                var bacpacTask = Task.Run(async () =>
                {
                    // FileMode.Create overwrites any existing file of that name; the using closes
                    // the stream whether ExecuteBackup returns or throws.
                    using var bacPacFile = new FileStream(backupFileName, FileMode.Create); // net48: FileStream has no DisposeAsync
                    BackupWorker.ExecuteBackup(connection, bacPacFile, ct);
                }, ct);

                // Not awaited: the simulator loops once a second until bacpacTask completes,
                // faults or is cancelled, mapping elapsed ticks onto 6 to 97. A null size means a
                // 10-minute estimate, so 600 ticks cover the range.
                var progressTask = m_bacPacProgressSimulator.UpdateProgressAsync(
                    bacpacTask,
                    null,
                    LiteralsResx.BACKUP_IS_WORKING,
                    6,
                    97,
                    progress,
                    ct);
                // The backup task itself is awaited, so its errors surface and it has finished
                // before 98 percent is reported.
                await bacpacTask;

                // A cancellation here throws OperationCanceledException into the catch below, so
                // 98 percent is never reported.
                ct.ThrowIfCancellationRequested();
                progress?.Report(new ProgressInformation(LiteralsResx.COMPLETED, ProgressInfoType.Ok, 98));

                // Reached only when the backup succeeded; an exception skips this line.
                connection.Close(); // net48: SqlConnection has no CloseAsync

                m_logger.Info("BacPacBackupRunner finished.");
                return new Tuple<bool, string>(true, string.Empty);
            }
            catch (Exception e)
            {
                // Cancellation is logged here as well; the bare throw keeps the original stack
                // trace.
                m_logger.Error("BacPacBackupSelratiaData", e);
                throw;
            }
        }
    }
}
