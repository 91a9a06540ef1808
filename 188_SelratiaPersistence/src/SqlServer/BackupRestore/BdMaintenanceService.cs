/*
 * Asks the Brand and Design backend to optimize its database for the given connection. The main
 * connection setting and the Brand and Design connection setting are both overridden first. It
 * then sends a GET to {base}/api/v1/{PlatformId}/maintenance/optimizedatabase and reads no
 * response body. A non-success status raises an exception, which is logged together with the URI
 * and rethrown.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Interfaces;
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member
namespace Selratia.Persistence.SqlServer.BackupRestore
{
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member
    public class BdMaintenanceService(
        IColibriLoggerSingleton logger,
        ILocalSettingsWriteService localSettingsWriteService,
        IConcernHttpClient concernHttpClient,
        IUserState userState)
        : IBdMaintenanceService
    {
        private readonly IColibriLoggerSingleton logger = logger;
        private readonly ILocalSettingsWriteService localSettingsWriteService = localSettingsWriteService;
        private readonly IConcernHttpClient concernHttpClient = concernHttpClient;
        private readonly IUserState userState = userState;

        private string ExternalUrlBrandAndDesignBackend => userState.GetSettingsDto().ExternalUrlBrandAndDesignBackend;
        private string PlatformId => userState.GetSettingsDto().PlatformId;

        public async Task OptimizeDatabaseAsync(IReadonlyColibriDbConnection colibriDbConnection, CancellationToken cancellationToken = default)
        {
            // Both overrides finish before the request. They and the Uri construction sit outside
            // the try, so failures in these steps skip the error log below.
            await localSettingsWriteService.OverrideDatabaseConnectionAsync(colibriDbConnection, cancellationToken).ConfigureAwait(false);
            await localSettingsWriteService.OverrideBrandAndDesignDatabaseConnectionAsync(colibriDbConnection, cancellationToken).ConfigureAwait(false);
            var uri = new Uri(ExternalUrlBrandAndDesignBackend + "/api/v1/" + PlatformId + "/maintenance/optimizedatabase");

            try
            {
                logger.DebugFormat("Request: '{0}'", uri);

                var response = await concernHttpClient.GetAsync(uri, cancellationToken).ConfigureAwait(false);

                logger.DebugFormat("Response: '{0}'", response.StatusCode);
                // EnsureSuccessStatusCode turns any non-2xx status into an HttpRequestException,
                // which the catch logs and rethrows.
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
#pragma warning restore CS1591 // Missing XML comment for publicly visible type or member
