/*
 * Checks and upgrades the Brand and Design database schema by delegating both jobs to its backend
 * over HTTP. Each method first overrides the Brand and Design connection setting with the given
 * connection, then sends a GET under {base}/api/v1/{PlatformId}. compare-db-version returns a
 * DatabaseVersionState, which is wrapped in a ConcernUpgradeInfo labelled " (Brand & Design)".
 * update-database returns the bool upgrade result. HTTP failures are logged with the URI and
 * rethrown.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tuples;
using Selratia.Framework.Abstractions.Dtos;
using Selratia.Framework.Interfaces;
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member
namespace Selratia.Persistence.SqlServer.BackupRestore
{
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member
    public class BdMigrationService(
        IColibriLoggerSingleton logger,
        ILocalSettingsWriteService localSettingsWriteService,
        IConcernHttpClient concernHttpClient,
        IUserState userState)
        : IBdMigrationService
    {
        private readonly IColibriLoggerSingleton logger = logger;
        private readonly ILocalSettingsWriteService localSettingsWriteService = localSettingsWriteService;
        private readonly IConcernHttpClient concernHttpClient = concernHttpClient;
        private readonly IUserState userState = userState;

        /// <summary>
        /// These properties tolerate a missing settings object; a null value is concatenated as an
        /// empty string into the URI.
        /// </summary>
        private string? ExternalUrlBrandAndDesignBackend => userState.GetSettingsDto()?.ExternalUrlBrandAndDesignBackend;
        private string? PlatformId => userState.GetSettingsDto()?.PlatformId;

        public async Task<ConcernUpgradeInfo> CompareDbToAssemblyVersionAsync(
            IReadonlyColibriDbConnection colibriDbConnection,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            await localSettingsWriteService.OverrideBrandAndDesignDatabaseConnectionAsync(colibriDbConnection, cancellationToken)
                .ConfigureAwait(false);
            // The Uri is built before the try, so a base address that new Uri rejects throws here
            // without the error log.
            var uri = new Uri(ExternalUrlBrandAndDesignBackend + "/api/v1/" + PlatformId + "/compare-db-version");

            try
            {
                var response = await concernHttpClient.GetAsync(uri, cancellationToken)
                    .ConfigureAwait(false);

                logger.DebugFormat("Response from Brand and design compare-db-version: '{0}'", response.StatusCode);
                response.EnsureSuccessStatusCode();

                // The label sets this result apart from ColibriMigrationService's result, which
                // uses " (Colibri)".
                var retVal = new ConcernUpgradeInfo(await response.Content.ReadAsAsync<DatabaseVersionState>(cancellationToken), " (Brand & Design)");
                // The response is disposed only after its body has been read into retVal.
                response.Dispose();

                return retVal;
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("Error comparing db version with request URI '{0}'. Error: '{1}'.", uri, ex);
                throw;
            }
        }

        /// <summary>
        /// progress is not used; the upgrade is a single GET whose body carries the bool result.
        /// </summary>
        public async Task<bool> TryUpgradeDbAsync(IReadonlyColibriDbConnection colibriDbConnection,
            IProgress<ProgressInformation>? progress, CancellationToken cancellationToken = default)
        {
            await localSettingsWriteService.OverrideBrandAndDesignDatabaseConnectionAsync(colibriDbConnection, cancellationToken)
                .ConfigureAwait(false);
            var uri = new Uri(ExternalUrlBrandAndDesignBackend + "/api/v1/" + PlatformId + "/update-database");

            try
            {
                var response = await concernHttpClient.GetAsync(uri, cancellationToken)
                    .ConfigureAwait(false);
                logger.DebugFormat("Response from BD update-database: '{0}'", response.StatusCode);
                response.EnsureSuccessStatusCode();

                // The bool from the body is returned as-is: a false body yields false, while a
                // failing status throws before this line.
                var retVal = await response.Content.ReadAsAsync<bool>(cancellationToken);
                response.Dispose();

                return retVal;
            }
            catch (Exception e)
            {
                logger.ErrorFormat("Error upgrading db version with request URI '{0}'. Error: '{1}'.", uri, e);
                throw;
            }
        }
    }
}
#pragma warning restore CS1591 // Missing XML comment for publicly visible type or member
