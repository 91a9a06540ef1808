/*
 * Per-concern contract for optimizing, asynchronously, the database behind the given connection.
 */
using Selratia.Domain.Interfaces.Persistence;

namespace Selratia.Persistence.SqlServer.BackupRestore
{
    public interface IConcernMaintenanceService
    {
        Task OptimizeDatabaseAsync(IReadonlyColibriDbConnection colibriDbConnection, CancellationToken cancellationToken = default);
    }
}
