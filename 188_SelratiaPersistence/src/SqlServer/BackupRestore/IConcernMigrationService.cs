/*
 * Per-concern migration contract: it compares the database version with the assembly version, and
 * it tries an upgrade with progress reporting, returning a bool result.
 */
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Tuples;

namespace Selratia.Persistence.SqlServer.BackupRestore
{
    public interface IConcernMigrationService
    {
        Task<ConcernUpgradeInfo> CompareDbToAssemblyVersionAsync(IReadonlyColibriDbConnection colibriDbConnection, CancellationToken cancellationToken = default);

        Task<bool> TryUpgradeDbAsync(IReadonlyColibriDbConnection colibriDbConnection, IProgress<Domain.ProgressInformation> progress, CancellationToken cancellationToken = default);
    }
}
