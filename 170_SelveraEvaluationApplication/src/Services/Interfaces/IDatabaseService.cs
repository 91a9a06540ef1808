/*
 * Contract for listing applied migrations, comparing database and expected migration versions, and
 * migrating to a named target migration.
 */
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using Selvera.Evaluation.Application.Dtos.Enumerations;

namespace Selvera.Evaluation.Application.Services.Interfaces;

public interface IDatabaseService
{
    Task<IList<string>> GetAppliedMigrationHistoryAsync(CancellationToken ct);
    /// <summary>
    /// The result is one of the three DatabaseVersionStateEnum states.
    /// </summary>
    Task<DatabaseVersionStateEnum> CompareMigrationVersionsAsync(CancellationToken ct);
    Task<bool> MigrateIfRequiredAsync(string targetMigration, CancellationToken ct);
}
