/*
 * Per-concern contract for collecting that concern's backup parts from a connection, with progress
 * reporting and a cancellation token.
 */
using Selratia.Domain;
using Selratia.Domain.Interfaces.Persistence;

namespace Selratia.Persistence.SqlServer.BackupRestore
{
    public interface IConcernBackupService
    {
        Task<IReadOnlyCollection<IBackupPart>> GetBackupPartsAsync(
            IReadonlyColibriDbConnection colibriDbConnection, IProgress<ProgressInformation> progress, CancellationToken cancellationToken = default);
    }
}
