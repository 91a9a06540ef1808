/*
 * Compares and upgrades the Colibri dbo schema in-process. Version information is read through a
 * fresh ColibriDbContext, and migrations are applied by DboMigrator.
 * CompareDbToAssemblyVersionAsync maps that information to a DatabaseVersionState labelled "
 * (Colibri)". TryUpgradeDbAsync applies each pending migration in turn. Both methods read the
 * version information anew on each call, and both log and rethrow any exception.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tuples;
using Selratia.Framework.Abstractions.Dtos;
using Selratia.Framework.Interfaces;
using Selratia.Persistence.Ef6Persistence.Context;
using Selratia.Persistence.SqlServer.Migration;
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member
namespace Selratia.Persistence.SqlServer.BackupRestore
{
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member
    public class ColibriMigrationService : IColibriMigrationService
    {
        private readonly IColibriLoggerSingleton logger;
        private readonly DboMigrator dboMigrator;

        public ColibriMigrationService(IColibriLoggerSingleton logger, DboMigrator dboMigrator)
        {
            this.logger = logger;
            this.dboMigrator = dboMigrator;
        }

        public async Task<ConcernUpgradeInfo> CompareDbToAssemblyVersionAsync(
            IReadonlyColibriDbConnection colibriDbConnection,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            try
            {
                var dbVersionInfo = await GetDboSchemaVersionInfoAsync(colibriDbConnection, cancellationToken).ConfigureAwait(false);

                // An undefined schema version is reported as matching rather than as needing an
                // upgrade; TryUpgradeDbAsync refuses such a database.
                if (dbVersionInfo.IsUndefined)
                {
                    return new ConcernUpgradeInfo(DatabaseVersionState.VersionsMatch, " (Colibri)");
                }

                if (dbVersionInfo.IsSchemaVersionCorrect)
                {
                    return new ConcernUpgradeInfo(DatabaseVersionState.VersionsMatch, " (Colibri)");
                }

                // The checks run in this order: undefined, correct, needs update (modern or
                // legacy), too new; the first true flag wins. A state matching none of them
                // reaches the throw below, which the catch logs and rethrows.
                if (dbVersionInfo.NeedsModernSchemaUpdate || dbVersionInfo.NeedsLegacySchemaUpdate)
                {
                    return new ConcernUpgradeInfo(DatabaseVersionState.NeedsUpgrade, " (Colibri)");
                }

                // A schema newer than the assembly's expectation is reported as
                // ConnectedWithOldVersion.
                if (dbVersionInfo.SchemaTooNew)
                {
                    return new ConcernUpgradeInfo(DatabaseVersionState.ConnectedWithOldVersion, " (Colibri)");
                }

                throw new Exception($"Legacy database schema '{dbVersionInfo}' found.");
            }
            catch (Exception e)
            {
                logger.Error("Error comparing db version", e);
                throw;
            }
        }

        public async Task<bool> TryUpgradeDbAsync(
            IReadonlyColibriDbConnection colibriDbConnection, IProgress<ProgressInformation>? progress,
            CancellationToken cancellationToken = default)
        {
            try
            {
                var dboSchemaVersionInfo = await GetDboSchemaVersionInfoAsync(colibriDbConnection, cancellationToken);

                // The comparison reports a legacy update need as NeedsUpgrade, but this method
                // rejects it with false, so the two methods can disagree for such databases.
                if (dboSchemaVersionInfo.IsUndefined || dboSchemaVersionInfo.NeedsLegacySchemaUpdate)
                {
                    logger.InfoFormat("Database version '{0}' not supported for on-the-fly upgrade.", dboSchemaVersionInfo);
                    return false;
                }

                // If nothing is pending, the loop is skipped and true is still returned.
                var pendingMigrations = dboSchemaVersionInfo.GetPendingMigrations();

                foreach (var dboSchemaVersionInfoToMigrate in pendingMigrations)
                {
                    // Migrations run one at a time in the order GetPendingMigrations returns them.
                    // A failure stops the loop and reaches the catch; nothing here undoes earlier
                    // steps.
                    await dboMigrator.MigrateAsync(colibriDbConnection, dboSchemaVersionInfoToMigrate,
                        progress, cancellationToken);
                }

                return true;
            }
            catch (Exception e)
            {
                logger.Error("Error comparing db version", e);
                throw;
            }
        }

        private static async Task<DboSchemaVersionInfo> GetDboSchemaVersionInfoAsync(IReadonlyColibriDbConnection colibriDbConnection,
            CancellationToken cancellationToken)
        {
            // Each call creates its own short-lived context, which is disposed when the method
            // returns.
            using var statusDbContext = new ColibriDbContext(colibriDbConnection);
            var dboSchemaVersionInfo = await statusDbContext.GetSchemaVersionInfoAsync(cancellationToken)
                .ConfigureAwait(false);

            return dboSchemaVersionInfo;
        }
    }
#pragma warning restore CS1591 // Missing XML comment for publicly visible type or member
}
#pragma warning restore CS1591 // Missing XML comment for publicly visible type or member
