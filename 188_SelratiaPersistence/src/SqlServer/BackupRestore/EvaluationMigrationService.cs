/*
 * Compares the evaluation database's migration state with the evaluation backend and triggers its
 * migration over HTTP. Both methods first write the given connection into the evaluation
 * connection setting. They then call an endpoint under the evaluation backend base URL from the
 * user's settings DTO; unlike the color hub calls, the path has no platform id. Comparison issues
 * a GET and labels the returned DatabaseVersionState " (Evaluation)", while migration issues a
 * POST and returns the backend's boolean. Failures after the URI is built are logged with it and
 * rethrown.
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
    /// Checks versions of database and assembly for backend database (evaluation).
    /// </summary>
    public class EvaluationMigrationService : IEvaluationMigrationService
    {
        private readonly IColibriLoggerSingleton logger;
        private readonly ILocalSettingsWriteService localSettingsWriteService;
        private readonly IConcernHttpClient concernHttpClient;
        private readonly IUserState userState;

        /// <summary>
        /// Initializes a new instance of the <see cref="EvaluationMigrationService" /> class.
        /// </summary>
        /// <param name="logger">Logger.</param>
        /// <param name="localSettingsWriteService">Service to write the connection into for usage in the Evaluation backend.</param>
        /// <param name="concernHttpClient">Evaluation http client.</param>
        /// <param name="userState">User settings.</param>
        public EvaluationMigrationService(IColibriLoggerSingleton logger, ILocalSettingsWriteService localSettingsWriteService, IConcernHttpClient concernHttpClient, IUserState userState)
        {
            this.logger = logger;
            this.localSettingsWriteService = localSettingsWriteService;
            this.concernHttpClient = concernHttpClient;
            this.userState = userState;
        }

        /// <summary>
        /// Null-conditional, so a missing settings DTO or URL gives null, which concatenates as an
        /// empty string. The Uri constructor at the call sites then throws UriFormatException,
        /// before their try blocks.
        /// </summary>
        private string ExternalUrlEvaluationBackend => userState.GetSettingsDto()?.ExternalUrlEvaluationBackend!;

        /// <inheritdoc />
        public async Task<ConcernUpgradeInfo> CompareDbToAssemblyVersionAsync(IReadonlyColibriDbConnection selratiaDbConnection, CancellationToken cancellationToken = default)
        {
            // Write connection into this connection for Evaluation backend to use
            await localSettingsWriteService.OverrideEvaluationDatabaseConnectionAsync(selratiaDbConnection, cancellationToken).ConfigureAwait(false);

            // With base B this yields B/api/database/compare-migration-versions.
            var uri = new Uri(ExternalUrlEvaluationBackend + "/api/database/compare-migration-versions");
            try
            {
                var response = await concernHttpClient.GetAsync(uri, cancellationToken).ConfigureAwait(false);
                logger.DebugFormat("Response from Evaluation compare-migration-versions: '{0}'", response.StatusCode);
                
                // Throws HttpRequestException for a non-success status before the body is parsed.
                response.EnsureSuccessStatusCode();
                
                // Parses the body as a DatabaseVersionState and pairs it with the label "
                // (Evaluation)".
                var result = new ConcernUpgradeInfo((await response.Content.ReadAsAsync<DatabaseVersionState>(cancellationToken)), " (Evaluation)");
                
                // Disposed only after the body has been fully read into result.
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
            // Write connection into this connection for Evaluation backend to use
            await localSettingsWriteService.OverrideEvaluationDatabaseConnectionAsync(selratiaDbConnection, cancellationToken).ConfigureAwait(false);

            var uri = new Uri(ExternalUrlEvaluationBackend + "/api/database/migrate");
            try
            {
                // Reports the "Evaluation" step before sending; skipped when progress is null.
                progress?.Report(new ProgressInformation("Evaluation"));
                
                // Migration is a POST with an empty string body, whereas comparison uses a GET.
                var response = await concernHttpClient.PostAsync(uri, string.Empty, cancellationToken).ConfigureAwait(false);
                logger.DebugFormat("Response from Evaluation update-database: '{0}'", response.StatusCode);
                response.EnsureSuccessStatusCode();

                // A success status with a false body returns false instead of throwing, leaving
                // the decision to the caller.
                var result = await response.Content.ReadAsAsync<bool>(cancellationToken);
                
                response.Dispose();
                return result;
            }
            catch (Exception e)
            {
                // The exception is logged with the URI, then rethrown with a bare throw so its
                // stack trace is kept.
                logger.ErrorFormat("Error upgrading db version with request URI '{0}'. Error: '{1}'.", uri, e);
                throw;
            }
        }
    }
}
