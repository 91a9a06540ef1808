/*
 * Declares operations for checking whether the database is reachable, comparing applied migrations
 * against assembly migrations, listing both migration sets and migrating to a named target.
 */
using Selvera.Evaluation.Domain.Models.Enumerations;
namespace Selvera.Evaluation.Domain.Interfaces.Providers;
public interface IEvaluationDatabaseProvider
{
    Task<(bool, long)> CheckDbAvailableAsync();
    Task<DatabaseVersionStateEnum> CompareAppliedAndAssemblyVersionsAsync(CancellationToken ct);
    Task MigrateAsync(string targetMigration, CancellationToken ct);
    Task<IList<string>> GetAppliedMigrationHistoryAsync(CancellationToken ct);
    IEnumerable<string> GetAssemblyMigrations();
}
