/*
 * Restores backup parts whose name contains "bd." by posting each part's stream to the Brand and
 * Design backend. It also exposes the calls that clear tables and finish a partwise restore.
 * TryHandleAsync picks the endpoint from the part name and opens the stream through the part's
 * delegate. It sends the stream as multipart form data under a ten-minute timeout linked to the
 * caller's token. ClearTablesAsync and FinishConcernRestoreAsync override the Brand and Design
 * connection setting before their GET requests; TryHandleAsync does no override itself. Any
 * non-success status throws.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Architecture;
using Selratia.Framework.Interfaces;
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member
namespace Selratia.Persistence.SqlServer.BackupRestore
{
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member
    public class BdRestoreService(
        IColibriLoggerSingleton logger,
        ILocalSettingsWriteService localSettingsWriteService,
        IConcernHttpClient concernHttpClient,
        IUserState userState)
        : IBdRestoreService
    {
        private readonly IColibriLoggerSingleton logger = logger;
        private readonly ILocalSettingsWriteService localSettingsWriteService = localSettingsWriteService;
        private readonly IConcernHttpClient concernHttpClient = concernHttpClient;
        private readonly IUserState userState = userState;

        public bool CanHandle(IBackupPart backupPart)
        {
            return CanHandle(backupPart, out _);
        }

        public bool IsMigrationTable(IBackupPart backupPart)
        {
            // A part counts as a migration table only if it is a bd. part whose name also contains
            // MigrationsHistory, e.g. bd.MigrationsHistory.
            return CanHandle(backupPart, out var name) && name.Contains("MigrationsHistory");
        }

        public async Task<bool> TryHandleAsync(IBackupPart backupPart, CancellationToken cancellationToken = new CancellationToken())
        {
            // Parts that are not bd. parts return false before their stream delegate is invoked.
            if (!CanHandle(backupPart, out var name))
            {
                return false;
            }

            Uri? uri;
            // The exact name bd.Tables is checked first and goes to /restore. Migration-history
            // parts go to /startPartwiseBackup, and every other bd. part goes to
            // /restorePartwiseBackup.
            if (name.Equals("bd.Tables"))
            {
                uri = GetRestoreUri();
            }
            else if (IsMigrationTable(backupPart))
            {
                uri = GetStartRestoreUri();
            }
            else
            {
                uri = GetPartwiseRestoreUri();
            }

            var result = await SendRestoreDataAsync(backupPart, cancellationToken, name, uri).ConfigureAwait(false);

            return result;
        }

        private async Task<bool> SendRestoreDataAsync(IBackupPart backupPart, CancellationToken cancellationToken, string? name, Uri? uri)
        {
            try
            {
                // The part's delegate is invoked here, so for parts built by BdBackupService the
                // download from the backend happens at this point.
                var stream = await backupPart.GetStreamDelegate().Invoke().ConfigureAwait(false);

                // The stream is sent as one file field named files, with the part name as its file
                // name; the form is disposed when the method exits.
                using var form = new MultipartFormDataContent
                {
                    { new NonDisposingHttpStreamContent(new NonDisposingReadOnlyStream(stream)), "files", name }
                };

                logger.DebugFormat("Request to '{0}' for BD restore.", uri);

                // The request stops at whichever comes first: the caller's cancellation or ten
                // minutes.
                var combinedToken = GetCombinedTimeOutToken(cancellationToken);

                var response = await concernHttpClient.SendAsync(uri, HttpMethod.Post, form, combinedToken)
                    .ConfigureAwait(false);

                logger.DebugFormat("Response from BD restore: '{0}'", response.StatusCode);
                response.EnsureSuccessStatusCode();

                // EnsureSuccessStatusCode has already thrown on failure, so whenever this line is
                // reached it returns true.
                return response.IsSuccessStatusCode;
            }
            catch (Exception e)
            {
                // The part name and URI are logged, and the exception is rethrown, including a
                // cancellation caused by the timeout.
                logger.ErrorFormat("Error when trying to restore backup part '{0}' with URI '{1}'. Error '{2}'.",
                    backupPart.Name, uri, e);
                throw;
            }
        }

        private static CancellationToken GetCombinedTimeOutToken(CancellationToken cancellationToken)
        {
            // The ten minutes start counting when this is called, just before the request is sent.
            var timeOutPeriod = TimeSpan.FromMinutes(10);
            var timeoutCts = new CancellationTokenSource(timeOutPeriod);
            var combinedCts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken, timeoutCts.Token);
            return combinedCts.Token;
        }

        private static bool CanHandle(IBackupPart backupPart, out string name)
        {
            // A null part fails this argument check before Name is read.
            Check.ArgumentNullCheck(backupPart, nameof(backupPart), "CanHandle");

            name = backupPart.Name;
            // Contains, not StartsWith, so a name with bd. anywhere in it matches; the comparison
            // is case-sensitive.
            var retVal = name.Contains("bd.");
            return retVal;
        }

        /// <summary>
        /// Read from the user settings each time a URI is built.
        /// </summary>
        public string ExternalUrlBrandAndDesignBackend => userState.GetSettingsDto().ExternalUrlBrandAndDesignBackend;
        private string PlatformId => userState.GetSettingsDto().PlatformId;

        private Uri GetRestoreUri()
        {
            var uri = new Uri(ExternalUrlBrandAndDesignBackend + "/api/v1/" + PlatformId + "/restore");
            return uri;
        }

        private Uri GetPartwiseRestoreUri()
        {
            var uri = new Uri(ExternalUrlBrandAndDesignBackend + "/api/v1/" + PlatformId + "/restorePartwiseBackup");
            return uri;
        }

        private Uri GetFinishPartwiseBackupUri()
        {
            var uri = new Uri(ExternalUrlBrandAndDesignBackend + "/api/v1/" + PlatformId + "/finishPartwiseBackup");
            return uri;
        }

        private Uri GetStartRestoreUri()
        {
            var uri = new Uri(ExternalUrlBrandAndDesignBackend + "/api/v1/" + PlatformId + "/startPartwiseBackup");
            return uri;
        }

        private Uri GetClearTablesUri()
        {
            var uri = new Uri(ExternalUrlBrandAndDesignBackend + "/api/v1/" + PlatformId + "/clearTables");
            return uri;
        }

        /// <summary>
        /// The connection setting is overridden before the clearTables request is sent.
        /// </summary>
        public async Task ClearTablesAsync(
            IReadonlyColibriDbConnection colibriDbConnection, CancellationToken cancellationToken = default)
        {
            await localSettingsWriteService.OverrideBrandAndDesignDatabaseConnectionAsync(colibriDbConnection, cancellationToken).ConfigureAwait(false);
            
            await ClearTablesAsync(cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Sends GET finishPartwiseBackup after the connection override and ignores the response
        /// body. A non-success status throws, with no error log in this method.
        /// </summary>
        public async Task FinishConcernRestoreAsync(
            IReadonlyColibriDbConnection colibriDbConnection, CancellationToken ct = default)
        {
            await localSettingsWriteService.OverrideBrandAndDesignDatabaseConnectionAsync(colibriDbConnection, ct).ConfigureAwait(false);
            var uri = GetFinishPartwiseBackupUri();

            logger.DebugFormat("Request to '{0}' for BD restore.", uri);

            var response = await concernHttpClient.GetAsync(uri, ct)
                .ConfigureAwait(false);

            logger.DebugFormat("Response from BD restore: '{0}'", response.StatusCode);
            response.EnsureSuccessStatusCode();
        }

        /// <summary>
        /// Does no connection override of its own and has no catch, so errors reach the caller
        /// without being logged here.
        /// </summary>
        private async Task ClearTablesAsync(CancellationToken cancellationToken = default)
        {
            var uri = GetClearTablesUri();

            logger.DebugFormat("Request to '{0}' for BD restore.", uri);

            var response = await concernHttpClient.GetAsync(uri, cancellationToken)
                .ConfigureAwait(false);

            logger.DebugFormat("Response from BD restore: '{0}'", response.StatusCode);
            response.EnsureSuccessStatusCode();
        }
    }
}
#pragma warning restore CS1591 // Missing XML comment for publicly visible type or member
