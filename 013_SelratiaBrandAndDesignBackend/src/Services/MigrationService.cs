/*
 * Compares the migrations applied to the database with those defined in the assembly and applies
 * pending migrations when the database is behind. A static semaphore serializes
 * MigrateIfRequiredAsync across all instances in the process, so the comparison and the migration
 * run as one unit.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.BrandAndDesign.Backend.Infrastructure.DbContext;
using Selratia.BrandAndDesign.Backend.Infrastructure.DbContext.Interfaces;
using Selratia.Framework.Abstractions.Dtos;
using Microsoft.EntityFrameworkCore;

namespace Selratia.BrandAndDesign.Backend.Services;

public class MigrationService
{
    /// <summary>
    /// Static, so it is shared by every MigrationService instance.
    /// </summary>
    private static readonly SemaphoreSlim SemaphoreSlim = new SemaphoreSlim(1, 1);

    private readonly IDbContextProvider<BrandAndDesignDbContext> contextProvider;

    public MigrationService(IDbContextProvider<BrandAndDesignDbContext> contextProvider)
    {
        this.contextProvider = contextProvider;
    }

    public async Task<DatabaseVersionState> CompareAssemblyVersionToCurrentDbAsync(CancellationToken ct = default)
    {
        var dbContext = this.contextProvider.GetDbContext();
        var executedMigrations = await dbContext.Database.GetAppliedMigrationsAsync(ct);
        var assemblyMigrations = dbContext.Database.GetMigrations();

        // Only counts are compared, not names. For example, 10 applied against 12 defined gives
        // -1, so NeedsUpgrade; 12 against 10 gives 1, meaning the database is ahead of this code.
        var lengthComparison = executedMigrations.Count().CompareTo(assemblyMigrations.Count());

        return lengthComparison switch
        {
            -1 => DatabaseVersionState.NeedsUpgrade,
            1 => DatabaseVersionState.ConnectedWithOldVersion,
            0 => DatabaseVersionState.VersionsMatch,
            _ => throw new Exception($"No DatabaseVersionState for result {lengthComparison}")
        };
    }

    /// <summary>
    /// Returns true only when it actually migrated. If cancellation hits while waiting, WaitAsync
    /// throws before the try block, so no release is owed.
    /// </summary>
    public async Task<bool> MigrateIfRequiredAsync(CancellationToken ct = default)
    {
        await SemaphoreSlim.WaitAsync(ct);

        try
        {
            var compareResult = await CompareAssemblyVersionToCurrentDbAsync(ct);
            // A database ahead of the code is left untouched.
            if (compareResult == DatabaseVersionState.ConnectedWithOldVersion)
            {
                return false;
            }

            if (compareResult == DatabaseVersionState.NeedsUpgrade)
            {
                await MigrateDatabaseAsync(ct);
                return true;
            }

            return false;
        }
        finally
        {
            // Releasing in finally keeps an exception or cancellation inside the block from
            // locking out later callers.
            SemaphoreSlim.Release();
        }
    }

    private async Task MigrateDatabaseAsync(CancellationToken ct = default)
    {
        var dbContext = this.contextProvider.GetDbContext();
        // MigrateAsync applies every pending migration in one call.
        await dbContext.Database.MigrateAsync(ct);
    }
}
