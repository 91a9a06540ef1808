/*
 * Reports on the evaluation database through a context obtained from the injected provider: a
 * timed connection probe, the migration lists known to the assembly and recorded as applied, a
 * comparison of those two lists, and migration to a named target. The comparison reuses the two
 * list methods, so it reflects whatever they return at call time. Each method asks the provider
 * for a context itself, and none is stored on the instance.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selvera.Evaluation.Domain.Interfaces.Providers;
using Selvera.Evaluation.Domain.Models.Enumerations;
using Selvera.Evaluation.Infrastructure.DbContext;
using Selvera.Evaluation.Infrastructure.DbContext.Providers.Interfaces;
using Microsoft.EntityFrameworkCore;

namespace Selvera.Evaluation.Infrastructure.Providers
{
    public class EvaluationDatabaseProvider : IEvaluationDatabaseProvider
    {
        private readonly IDbContextProvider<EvaluationDbContext> _dbContextProvider;

        public EvaluationDatabaseProvider(IDbContextProvider<EvaluationDbContext> dbContextProvider)
        {
            _dbContextProvider = dbContextProvider;
        }

        public async Task<(bool, long)> CheckDbAvailableAsync()
        {
            // The stopwatch starts before the context is fetched, so the reported time covers
            // getting the context as well as the connection attempt. ElapsedMilliseconds truncates
            // to whole milliseconds.
            var stopWatch = new Stopwatch();
            stopWatch.Start();
            var isAvailable = await _dbContextProvider.GetDbContext().Database.CanConnectAsync();
            stopWatch.Stop();
            var responseMs = stopWatch.ElapsedMilliseconds;

            return (isAvailable, responseMs);
        }

        public IEnumerable<string> GetAssemblyMigrations()
        {
            var context = _dbContextProvider.GetDbContext();
            return context.Database.GetMigrations();
        }

        public async Task<IList<string>> GetAppliedMigrationHistoryAsync(CancellationToken ct)
        {
            var context = _dbContextProvider.GetDbContext();
            var appliedMigrations = new List<string>();
            // Copies the applied migration ids into a new list so callers can count and index
            // them, which the comparison below relies on.
            appliedMigrations.AddRange(await context.Database.GetAppliedMigrationsAsync(ct));
            return appliedMigrations;
        }

        public async Task<DatabaseVersionStateEnum> CompareAppliedAndAssemblyVersionsAsync(CancellationToken ct)
        {
            var context         = _dbContextProvider.GetDbContext();
            var assemblyMigrations = GetAssemblyMigrations().ToList();
            var appliedMigrations  = await GetAppliedMigrationHistoryAsync(ct);

            // The lists are compared position by position, using ordinal, case-insensitive
            // equality. For example, assembly [A,B,C] with applied [A,B] gives NeedsUpgrade, while
            // applied [A,X] gives ConnectedWithOldVersion because the shared prefix differs.
            if (appliedMigrations.Count < assemblyMigrations.Count)
                {
                for (var i = 0; i < appliedMigrations.Count; i++)
                    {
                    if (!string.Equals(appliedMigrations[i], assemblyMigrations[i], StringComparison.OrdinalIgnoreCase))
                        return DatabaseVersionStateEnum.ConnectedWithOldVersion;
                    }
                return DatabaseVersionStateEnum.NeedsUpgrade;
                }

            // When the database has more applied migrations than the assembly knows, every path
            // returns ConnectedWithOldVersion, whether or not the shared prefix matches.
            if (appliedMigrations.Count > assemblyMigrations.Count)
                {
                for (var i = 0; i < assemblyMigrations.Count; i++)
                    {
                    if (!string.Equals(appliedMigrations[i], assemblyMigrations[i], StringComparison.OrdinalIgnoreCase))
                        return DatabaseVersionStateEnum.ConnectedWithOldVersion;
                    }
                return DatabaseVersionStateEnum.ConnectedWithOldVersion;
                }

            // With equal counts, VersionsMatch comes only when every position matches.
            for (var i = 0; i < assemblyMigrations.Count; i++)
                {
                if (!string.Equals(appliedMigrations[i], assemblyMigrations[i], StringComparison.OrdinalIgnoreCase))
                    return DatabaseVersionStateEnum.ConnectedWithOldVersion;
                }

            return DatabaseVersionStateEnum.VersionsMatch;
        }

        public async Task MigrateAsync(string targetMigration, CancellationToken ct)
        {
            var context = _dbContextProvider.GetDbContext();
            await context.Database.MigrateAsync(targetMigration, ct).ConfigureAwait(false);
        }
    }
}
