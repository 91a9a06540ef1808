/*
 * Runs database optimization for all concerns through the maintenance service and logs its start
 * and end. OptimizeAsync wraps OptimizeConcernsAsync so that any failure is logged and rethrown.
 * No result is returned, so success means the task completed without an exception.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Interfaces;
using Selratia.Persistence.SqlServer.BackupRestore;

namespace Selratia.Persistence.WinForms.Windows.BackupRestoreMigrate
{
    public class BacPacOptimizationRunner : IBacPacOptimizationRunner
    {
        private IColibriLoggerSingleton m_logger;
        private IAllConcernsMaintenanceService m_allConcernsMaintenanceService;

        public BacPacOptimizationRunner(IColibriLoggerSingleton logger, IAllConcernsMaintenanceService allConcernsMaintenanceService)
        {
            m_logger = logger;
            m_allConcernsMaintenanceService = allConcernsMaintenanceService;
        }

        /// <summary>
        /// Callers learn of failure only through the rethrown exception, which has already been
        /// logged here.
        /// </summary>
        public async Task OptimizeAsync(IReadonlyColibriDbConnection dbConnection, IProgress<ProgressInformation>? progress, CancellationToken ct = default)
        {
            try
            {
                await OptimizeConcernsAsync(dbConnection, progress, ct);
            }
            catch (Exception e)
            {
                m_logger.Error(e);
                throw;
            }
        }

        private async Task OptimizeConcernsAsync(IReadonlyColibriDbConnection dbConnection, IProgress<ProgressInformation>? progress, CancellationToken ct = default)
        {
            m_logger.Info("Started optimization of concerns.");

            // The token is passed through unchanged. The completion message is logged only if this
            // call returns without throwing.
            await m_allConcernsMaintenanceService.OptimizeDatabaseAsync(dbConnection, ct);

            m_logger.Info("Optimization of concerns completed.");
        }
    }
}
