/*
 * Asks the color hub backend to optimize its database. The given connection is first written into
 * both the general and the color hub connection settings through the settings writer. A GET is
 * then sent to a URL built from the backend base URL and the platform id in the user's settings
 * DTO. A non-success status or a transport error is logged with the URI and rethrown to the
 * caller.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tuples;

namespace Selratia.Persistence.SqlServer.BackupRestore
{
    public class ColorHubMaintenanceService : IColorHubMaintenanceService
    {
        private readonly IColibriLoggerSingleton logger;
        private readonly ILocalSettingsWriteService localSettingsWriteService;
        private readonly IConcernHttpClient concernHttpClient;
        private readonly IUserState userState;

        public ColorHubMaintenanceService(IColibriLoggerSingleton logger,
            ILocalSettingsWriteService localSettingsWriteService,
            IConcernHttpClient concernHttpClient,
            IUserState userState)
        {
            this.logger = logger;
            this.localSettingsWriteService = localSettingsWriteService;
            this.concernHttpClient = concernHttpClient;
            this.userState = userState;
        }

        /// <summary>
        /// Read from the settings DTO on every access, so a changed setting applies to the next
        /// request. A null URL concatenates as an empty string, which leaves a relative string that
        /// the Uri constructor rejects.
        /// </summary>
        public string ExternalUrlPosBackend => userState.GetSettingsDto().ExternalUrlColorHubBackend!;
        private string PlatformId => userState.GetSettingsDto().PlatformId!;

        public async Task OptimizeDatabaseAsync(IReadonlyColibriDbConnection selratiaDbConnection, CancellationToken cancellationToken = default)
        {
            // Both overrides are awaited before the URI is built, so they have finished before the
            // backend is called.
            await localSettingsWriteService.OverrideDatabaseConnectionAsync(selratiaDbConnection, cancellationToken).ConfigureAwait(false);
            await localSettingsWriteService.OverrideColorHubDatabaseConnectionAsync(selratiaDbConnection, cancellationToken).ConfigureAwait(false);
            
            // With base B and platform P this yields B/api/P/maintenance/optimizedatabase. It is
            // built outside the try, so a malformed URL throws without going through the error
            // log.
            var uri = new Uri(ExternalUrlPosBackend + "/api/" + PlatformId + "/maintenance/optimizedatabase");
            try
            {
                logger.DebugFormat("Request: '{0}'", uri);
                var response = await concernHttpClient.GetAsync(uri, cancellationToken).ConfigureAwait(false);
                logger.DebugFormat("Response: '{0}'", response.StatusCode);

                // Turns a non-success status into an HttpRequestException, which the catch logs
                // and rethrows.
                response.EnsureSuccessStatusCode();
            }
            catch (Exception e)
            {
                logger.ErrorFormat("Error getting backup with URI '{0}'. Error: '{1}'.", uri, e);
                throw;
            }
        }
    }
}
