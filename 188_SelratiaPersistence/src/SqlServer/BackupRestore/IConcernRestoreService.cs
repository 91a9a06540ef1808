/*
 * Per-concern restore contract. CanHandle tests a backup part and TryHandleAsync processes it,
 * with separate steps to clear the concern's tables and to finish the restore.
 */
using Selratia.Domain;
using Selratia.Domain.Interfaces.Persistence;

namespace Selratia.Persistence.SqlServer.BackupRestore
{
    public interface IConcernRestoreService
    {
        bool CanHandle(IBackupPart backupPart);
        Task<bool> TryHandleAsync(IBackupPart backupPart, CancellationToken cancellationToken = default);

        Task ClearTablesAsync(IReadonlyColibriDbConnection colibriDbConnection, CancellationToken cancellationToken = default);

        Task FinishConcernRestoreAsync(IReadonlyColibriDbConnection colibriDbConnection, CancellationToken ct = new CancellationToken());
    }
}
