/*
 * Contracts for backup, maintenance and restore across all concerns through one connection. They
 * cover collecting backup parts with progress reporting, optimizing the database, and restoring by
 * clearing tables, offering each backup part and finishing the restore.
 */
using Selratia.Domain;
using Selratia.Domain.Interfaces.Persistence;

namespace Selratia.Persistence.SqlServer.BackupRestore
{
    public interface IAllConcernsBackupService
    {
        Task<IReadOnlyCollection<IBackupPart>> GetBackupPartsAsync(IReadonlyColibriDbConnection colibriDbConnection, IProgress<ProgressInformation> progress, CancellationToken cancellationToken = default);
    }

    public interface IAllConcernsMaintenanceService
    {
        Task OptimizeDatabaseAsync(IReadonlyColibriDbConnection colibriDbConnection, CancellationToken ct = new CancellationToken());
    }

    public interface IAllConcernsRestoreService
    {
        /// <summary>
        /// The bool result reports whether the part was handled.
        /// </summary>
        Task<bool> TryHandleAsync(IBackupPart backupPart, CancellationToken cancellationToken = default);
        Task ClearTablesAsync(IReadonlyColibriDbConnection colibriDbConnection, CancellationToken cancellationToken = default);
        Task FinishConcernRestore(IReadonlyColibriDbConnection colibriDbConnection, CancellationToken ct = new CancellationToken());
    }
}
