using Selvera.Evaluation.Application.Dtos.Enumerations;
using Selvera.Evaluation.Application.Services.Interfaces;
using Selvera.Evaluation.Domain.Interfaces.Providers;

namespace Selvera.Evaluation.Application.Services;

/// <summary>
/// Provides overview information about a database.
/// </summary>
public class DatabaseService(IEvaluationDatabaseProvider databaseProvider) : IDatabaseService
{
    private readonly IEvaluationDatabaseProvider dbp = databaseProvider;

    /// <summary>
    ///  The thread-safe semaphore which only allows one migration in parallel.
    /// </summary>
    /// <remarks>
    ///  You typically only need such a Semaphore if you are using a shared resource
    /// like a database which should be not affected by multiple migrations.
    /// That's what we do not want to happen, and so this semaphore will synchronize
    /// multiple migrations to be executed in serial. It must be executed in serial.
    /// </remarks>
    private static readonly SemaphoreSlim MigrationSemaphore = new SemaphoreSlim(1, 1);

    /// <summary>
    /// Get the applied migration history of the database.
    /// </summary>
    /// <param name="ct">
    /// Cancellation token.
    /// </param>
    /// <returns>
    /// Names of the applied migrations.
    /// </returns>
    public async Task<IList<string>> GetAppliedMigrationHistoryAsync(CancellationToken ct)
    {
        return await dbp.GetAppliedMigrationHistoryAsync(ct);
    }

    /// <summary>
    /// Check if the migration state of the database.
    /// </summary>
    /// <param name="ct">
    /// Cancellation token.
    /// </param>
    /// <returns>
    /// MigrationCompareResult that describes the state of the database.
    /// </returns>
    public async Task<DatabaseVersionStateEnum> CompareMigrationVersionsAsync(CancellationToken ct)
    {
        var compareResult = await dbp.CompareAppliedAndAssemblyVersionsAsync(ct);

        // Maps the domain enum onto the application enum one value at a time; a new domain value
        // throws here until a matching case is added.
        return compareResult switch
        {
            Domain.Models.Enumerations.DatabaseVersionStateEnum.NeedsUpgrade => DatabaseVersionStateEnum.NeedsUpgrade,
            Domain.Models.Enumerations.DatabaseVersionStateEnum.ConnectedWithOldVersion => DatabaseVersionStateEnum.ConnectedWithOldVersion,
            Domain.Models.Enumerations.DatabaseVersionStateEnum.VersionsMatch => DatabaseVersionStateEnum.VersionsMatch,
            _ => throw new ArgumentOutOfRangeException(nameof(compareResult), compareResult, "Invalid Database Version")
        };
    }

    /// <summary>
    /// Migrate all migrations with the migration file if <see cref="DatabaseVersionStateEnum.NeedsUpgrade"/>.
    /// </summary>
    /// <param name="targetMigration">
    /// Target migration (can be null or empty to use latest migration).
    /// </param>
    /// <param name="ct">
    /// Cancellation token.
    /// </param>
    /// <returns>
    /// <c>false</c> if the database version does not need to be upgraded (the actual version is deeper or equal to
    /// the context version).
    /// </returns>
    public async Task<bool> MigrateIfRequiredAsync(string targetMigration, CancellationToken ct)
    {
        // Tracks whether WaitAsync succeeded, so the finally block releases the semaphore only
        // when this call holds it; a cancelled wait must not release a slot it never took.
        var acquired = false;
        try
        {
            // The semaphore is static, so migrations from every instance of this service in the
            // process run one after another, and the version check below sees the state left by
            // any earlier migration.
            await MigrationSemaphore.WaitAsync(ct);
            acquired = true;

            // The comparison runs inside the lock so that a second caller waiting behind a
            // migration sees the upgraded state and returns false instead of migrating again.
            if (await dbp.CompareAppliedAndAssemblyVersionsAsync(ct) != Domain.Models.Enumerations.DatabaseVersionStateEnum.NeedsUpgrade
                && string.IsNullOrEmpty(targetMigration))
            {
                // A non-empty target migration skips this early exit, so an explicit target is
                // always passed to MigrateAsync, even when the versions already match or the
                // database is newer.
                return false;
            }

            await dbp.MigrateAsync(targetMigration, ct);
            return true;
        }
        catch (Exception ex)
        {
            // Every failure is wrapped, including an OperationCanceledException from the wait or
            // the migration, so callers see cancellation as an InvalidOperationException with the
            // original as its inner exception.
            throw new InvalidOperationException("Error while migrating the database", ex);
        }
        finally
        {
            if (acquired)
                MigrationSemaphore.Release();
        }
    }
}
