/*
 * Provides Colibri database optimization as a no-op. OptimizeDatabaseAsync ignores its connection
 * and token and returns an already completed task, so awaiting it does no work.
 */
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Interfaces.Persistence;
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member
namespace Selratia.Persistence.SqlServer.BackupRestore
{
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member
    public class ColMaintenanceService : IColMaintenanceService
    {
        /// <summary>
        /// Because Task.CompletedTask is returned directly, the cancellation token is never
        /// observed.
        /// </summary>
        public Task OptimizeDatabaseAsync(IReadonlyColibriDbConnection colibriDbConnection, CancellationToken cancellationToken = default) 
            => Task.CompletedTask;
    }
#pragma warning restore CS1591 // Missing XML comment for publicly visible type or member
}
#pragma warning restore CS1591 // Missing XML comment for publicly visible type or member
