/*
 * Compares the number of EF Core migrations applied to the database with the number the assembly
 * defines, and applies pending migrations when the database is behind. A static semaphore lets
 * only one MigrateIfRequired run at a time across all instances in the process.
 */
using System.Transactions;
using Selratia.ColorHub.Infrastructure.DbContext;
using Selratia.Framework.Abstractions.Dtos;
using Selratia.Framework.Extensions;
using Microsoft.EntityFrameworkCore;

namespace Selratia.ColorHub.Services;

public class MigrationService
{
    private readonly IDbContextProvider<PosDbContext> contextProvider;

    public MigrationService(IDbContextProvider<PosDbContext> contextProvider)
    {
        this.contextProvider = contextProvider;
    }

    public async Task<DatabaseVersionState> CompareAssemblyVersionToCurrentDb()
    {
        var dbContext = contextProvider.GetDbContext();
        var appliedMigrations =
            await dbContext.Database.GetAppliedMigrationsAsync();
        var expectedMigrations = dbContext.Database.GetMigrations();

        var dbCount = appliedMigrations.Count();
        var assemblyCount = expectedMigrations.Count();

        // Only counts are compared, not migration names. Example: 12 applied and 14 defined gives
        // -1, which maps to NeedsUpgrade. Int32.CompareTo returns only -1, 0 or 1.
        return (dbCount.CompareTo(assemblyCount)) switch
        {
            -1 => DatabaseVersionState.NeedsUpgrade, // Migration Required.
            0 => DatabaseVersionState.VersionsMatch, // DB is up to date.
            1 => DatabaseVersionState.ConnectedWithOldVersion,
            _ => throw new Exception($"No DatabaseVersionState for result {dbCount.CompareTo(assemblyCount)}")
        };
    }

    private async Task MigrateDatabase()
    {
        var dbContext = contextProvider.GetDbContext();
        await dbContext.Database.MigrateAsync();
    }

    /// <summary>
    /// Returns true only when a migration actually ran. It returns false when the versions match or
    /// when the database has more migrations than the assembly.
    /// </summary>
    public async Task<bool> MigrateIfRequired()
    {
        await SemaphoreSlim.WaitAsync();

        try
        {
            var migrateFlag = await CompareAssemblyVersionToCurrentDb();
            if (migrateFlag == DatabaseVersionState.ConnectedWithOldVersion)
            {
                return false;
            }

            if (migrateFlag == DatabaseVersionState.NeedsUpgrade)
            {
                await MigrateDatabase();

                return true;
            }
        }
        finally
        {
            // The release sits in finally, so a failed comparison or migration does not leave the
            // semaphore held.
            SemaphoreSlim.Release();
        }

        return false;
    }

    /// <summary>
    /// An initial and maximum count of one makes this an async mutual-exclusion lock.
    /// </summary>
    private static readonly SemaphoreSlim SemaphoreSlim = new(1, 1);
}
