/*
 * Lets the caller compare the color hub database's migration state with the backend, and trigger
 * its upgrade, both over HTTP. Each public method first writes the supplied connection into the
 * color hub connection setting. It then calls an endpoint under the backend base URL and platform
 * id from the user's settings DTO, and reads the body. That body is either a DatabaseVersionState
 * labelled " (POS)" or a bool. Any failure after the URI is built is logged with that URI and
 * rethrown unchanged.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

using Selratia.Domain;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tuples;
using Selratia.Framework.Abstractions.Dtos;
using Selratia.Framework.Architecture;

namespace Selratia.Persistence.SqlServer.BackupRestore
{
    /// <summary>
    /// Checks versions of database and assembly for backend databases (POS, WES).
    /// </summary>
    public class ColorHubMigrationService : IColorHubMigrationService
    {
        private readonly IColibriLoggerSingleton logger;
        private readonly ILocalSettingsWriteService localSettingsWriteService;
        private readonly IConcernHttpClient concernHttpClient;
        private readonly IUserState userState;

        /// <summary>
        /// Initializes a new instance of the <see cref="ColorHubMigrationService" /> class.
        /// </summary>
        /// <param name="logger">Logger.</param>
        /// <param name="localSettingsWriteService">Service to write connection into for usage in the POS backend.</param>
        /// <param name="concernHttpClient">POS http client.</param>
        /// <param name="userState">User settings.</param>
        public ColorHubMigrationService(IColibriLoggerSingleton logger, ILocalSettingsWriteService localSettingsWriteService, IConcernHttpClient concernHttpClient, IUserState userState)
        {
            this.logger = logger;
            this.localSettingsWriteService = localSettingsWriteService;
            this.concernHttpClient = concernHttpClient;
            this.userState = userState;
        }

        /// <summary>
        /// Uses ?. so a missing settings DTO yields null instead of throwing here. Null
        /// concatenates as empty, so the URI string becomes relative and the Uri constructor throws
        /// UriFormatException before the try is entered.
        /// </summary>
        private string ExternalUrlPosBackend => userState.GetSettingsDto()?.ExternalUrlColorHubBackend!;
        private string PlatformId => userState.GetSettingsDto()?.PlatformId!;

        /// <inheritdoc />
        public async Task<ConcernUpgradeInfo> CompareDbToAssemblyVersionAsync(IReadonlyColibriDbConnection selratiaDbConnection, CancellationToken cancellationToken = default)
        {
            // Write connection into this connection for POS backend to use
            await localSettingsWriteService.OverrideColorHubDatabaseConnectionAsync(selratiaDbConnection, cancellationToken).ConfigureAwait(false);
            
            // With base B and platform P this gives B/api/P/compare-db-version.
            var uri = new Uri(ExternalUrlPosBackend + "/api/" + PlatformId + "/compare-db-version");
            try
            {
                var response = await concernHttpClient.GetAsync(uri, cancellationToken).ConfigureAwait(false);
                logger.DebugFormat("Response from POS compare-db-version: '{0}'", response.StatusCode);
                
                // Checked before the body is read, so an error response is never parsed as a
                // version state. The resulting HttpRequestException goes to the catch.
                response.EnsureSuccessStatusCode();
                
                // Parses the body as a DatabaseVersionState and pairs it with the label " (POS)".
                var result = new ConcernUpgradeInfo((await response.Content.ReadAsAsync<DatabaseVersionState>(cancellationToken)), " (POS)");
                
                // Reached only after the body has been read into result, so the returned value no
                // longer needs the response.
                response.Dispose();
                return result;
            }
            catch (Exception e)
            {
                logger.ErrorFormat("Error comparing db version with request URI '{0}'. Error: '{1}'.", uri, e);
                throw;
            }
        }

        /// <inheritdoc />
        public async Task<bool> TryUpgradeDbAsync(IReadonlyColibriDbConnection selratiaDbConnection, IProgress<ProgressInformation>? progress, CancellationToken cancellationToken = default)
        {
            // Write connection into this connection for POS backend to use
            await localSettingsWriteService.OverrideColorHubDatabaseConnectionAsync(selratiaDbConnection, cancellationToken).ConfigureAwait(false);
            
            var uri = new Uri(ExternalUrlPosBackend + "/api/" + PlatformId + "/update-database");
            try
            {
                // Reported once before the request is sent, labelled "Hub"; nothing is reported
                // when progress is null.
                progress?.Report(new ProgressInformation("Hub"));
                
                var response = await concernHttpClient.GetAsync(uri, cancellationToken).ConfigureAwait(false);
                logger.DebugFormat("Response from POS update-database: '{0}'", response.StatusCode);
                response.EnsureSuccessStatusCode();

                // The backend's boolean body becomes the return value. A success status with a
                // false body returns false rather than throwing.
                var result = await response.Content.ReadAsAsync<bool>(cancellationToken);
                
                response.Dispose();
                return result;
            }
            catch (Exception e)
            {
                // Logs the full exception together with the URI. The bare throw keeps the original
                // stack trace for the caller.
                logger.ErrorFormat("Error upgrading db version with request URI '{0}'. Error: '{1}'.", uri, e);
                throw;
            }
        }
    }
}
