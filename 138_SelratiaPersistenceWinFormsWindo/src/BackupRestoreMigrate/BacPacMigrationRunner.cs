/*
 * Upgrades the concern databases, but only after a SQL Server version compatibility check passes.
 * MigrateAsync returns the check's tuple unchanged when the server is incompatible. Otherwise it
 * calls MigrateConcernsAsync, which checks the token and hands connection, progress and token to
 * the migration service. It returns (true, empty) once that call finishes. Any exception is logged
 * and rethrown to the caller.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Interfaces;

namespace Selratia.Persistence.WinForms.Windows.BackupRestoreMigrate
{
    public class BacPacMigrationRunner : IBacPacMigrationRunner
    {
        private IColibriLoggerSingleton m_logger;
        private IAllConcernsMigrationService m_allConcernsMigrationService;
        private ISqlServerVersionCheck m_sqlServerVersionCheck;

        public BacPacMigrationRunner(
            IColibriLoggerSingleton logger, 
            IAllConcernsMigrationService allConcernsMigrationService, 
            ISqlServerVersionCheck sqlServerVersionCheck)
        {
            m_logger = logger;
            m_allConcernsMigrationService = allConcernsMigrationService;
            m_sqlServerVersionCheck = sqlServerVersionCheck;
        }

        /// <summary>
        /// The result is (true, empty) after a completed migration, or the version check's (false,
        /// reason) tuple. Migration failures surface as exceptions, not as a false result.
        /// </summary>
        public async Task<Tuple<bool, string>> MigrateAsync(IReadonlyColibriDbConnection dbConnection, IProgress<ProgressInformation>? progress, CancellationToken ct = default)
        {
            try
            {
                // Do SQL server version (i.e. both file formats are compatible) check
                var result = await m_sqlServerVersionCheck.IsCompatibleAsync(ct).ConfigureAwait(false);
                if (!result.Item1)
                {
                    m_logger.InfoFormat("BacPacMigrationRunner aborted due to incompatible SQL Server version: '{0}'.", result.Item2);
                    return result;
                }
                // Awaited to the end; nothing from the service's call flows into the returned
                // tuple.
                await MigrateConcernsAsync(dbConnection, progress, ct);
                return new Tuple<bool, string>(true, string.Empty);
            }
            catch (Exception e)
            {
                // Logs only the exception, with no message; the bare throw keeps the original
                // stack trace.
                m_logger.Error(e);
                throw;
            }
        }

        private async Task MigrateConcernsAsync(IReadonlyColibriDbConnection dbConnection, IProgress<ProgressInformation>? progress, CancellationToken ct = default)
        {
            m_logger.Info("Started migration of concerns.");

            // An already cancelled token stops here, before the service is called. The
            // OperationCanceledException then goes through the catch in MigrateAsync.
            ct.ThrowIfCancellationRequested();

            await m_allConcernsMigrationService.TryUpgradeDbsAsync(dbConnection, progress, ct);

            m_logger.Info("Migration of concerns completed.");
        }
    }
}
