using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Architecture;

namespace Selratia.Persistence.SqlServer.BackupRestore
{
    /// <summary>
    /// Handles restoring of backup parts for so-called color hub (POS and WES).
    /// </summary>
    public class ColorHubRestoreService : IColorHubRestoreService
    {
        private readonly IColibriLoggerSingleton logger;
        private readonly ILocalSettingsWriteService localSettingsWriteService;
        private readonly IConcernHttpClient concernHttpClient;
        private readonly IUserState userState;

        /// <summary>
        /// Initializes a new instance of the <see cref="ColorHubRestoreService" /> class.
        /// </summary>
        /// <param name="logger">Logger.</param>
        /// <param name="localSettingsWriteService">Service to write connection into for usage in the POS backend.</param>
        /// <param name="concernHttpClient">POS http client.</param>
        /// <param name="userState">User settings.</param>
        public ColorHubRestoreService(IColibriLoggerSingleton logger, ILocalSettingsWriteService localSettingsWriteService, IConcernHttpClient concernHttpClient, IUserState userState)
        {
            this.logger = logger;
            this.localSettingsWriteService = localSettingsWriteService;
            this.concernHttpClient = concernHttpClient;
            this.userState = userState;
        }

        /// <summary>
        /// Returns true if this service can handle the backup part (does basically a name-check).
        /// </summary>
        /// <param name="backupPart">Backup part.</param>
        /// <returns>True if this POS restore service can handle the backup part.</returns>
        public bool CanHandle(IBackupPart backupPart)
        {
            // Delegates to the private overload, which throws on a null part through its argument
            // check.
            return CanHandle(backupPart, out _);
        }

        /// <summary>
        /// Returns true of backup part is the migrationHistoryTable (therefore to be handled last).
        /// </summary>
        /// <param name="backupPart">Backup Part.</param>
        /// <returns>True if backup part is the migrationHistoryTable.</returns>
        public bool IsMigrationTable(IBackupPart backupPart)
        {
            // entity framework migration table is handled last
            return CanHandle(backupPart, out var name) && name.Contains("MigrationsHistory");
        }

        /// <inheritdoc />
        public async Task<bool> TryHandleAsync(IBackupPart backupPart, CancellationToken cancellationToken = default)
        {
            // Parts whose name lacks "pos." belong to another handler; returning false lets the
            // caller try the next one.
            if (!CanHandle(backupPart, out var name))
            {
                return false;
            }

            Uri uri;
            
            // Exact match on "pos.Tables" restores the whole platform at once; the migration
            // history part starts a partwise restore, and every other part is sent as a single
            // table.
            if (name.Equals("pos.Tables"))
            {
                uri = GetRestoreUri();
            }
            else if (IsMigrationTable(backupPart))
            {
                // IsMigrationTable repeats the name check already done above, which at this point
                // is always true.
                uri = GetStartRestoreUri();
            }
            else
            {
                uri = GetPartwiseRestoreUri();
            }

            return await SendRestoreDataAsync(backupPart, cancellationToken, name, uri).ConfigureAwait(false);
        }

        private async Task<bool> SendRestoreDataAsync(IBackupPart backupPart, CancellationToken cancellationToken, string name, Uri uri)
        {
            try
            {
                // create multipart data content
                using var form = new MultipartFormDataContent();
                // The delegate produces a fresh stream for each call, so every handler reads the
                // part from its own stream.
                var stream = await backupPart.GetStreamDelegate()().ConfigureAwait(false);

                // Wrapped twice so disposing the form, which disposes its contents, leaves the
                // backup part's stream open for other adapters reading it in parallel.
                var nonDisposingHttpStreamContent = new NonDisposingHttpStreamContent(new NonDisposingReadOnlyStream(stream));

                form.Add(nonDisposingHttpStreamContent, "files", name);
                // The upload is cancelled after ten minutes even if the caller's token never
                // fires.
                var combinedToken = GetCombinedTimeOutToken(cancellationToken);
                logger.DebugFormat(
                    "Request to '{0}' for POS restore of part '{1}'.",
                    uri,
                    backupPart.Name);
                var response = await concernHttpClient.SendAsync(uri, HttpMethod.Post, form, combinedToken)
                    .ConfigureAwait(false);

                logger.DebugFormat("Response from POS restore: '{0}'", response.StatusCode);
                response.EnsureSuccessStatusCode();

                // Always true here, since EnsureSuccessStatusCode above throws on any other
                // status.
                return response.IsSuccessStatusCode;
            }
            catch (Exception e)
            {
                logger.ErrorFormat(
                    "Error when trying to restore backup part '{0}' with URI '{1}'. Error '{2}'.",
                    backupPart.Name, uri, e.ToString());

                throw;
            }
        }

        private static bool CanHandle(IBackupPart backupPart, out string name)
        {
            // Null part throws here, before any name is read.
            Check.ArgumentNullCheck(backupPart, nameof(backupPart), nameof(CanHandle));

            name = backupPart.Name;
            // Case-sensitive substring match, so "pos." anywhere in the name counts, not only as a
            // prefix.
            return name.Contains("pos.");
        }

        /// <summary>
        /// Gets the URL for POS backend database restoring by triggering the POS backuper service.
        /// </summary>
        /// <returns>The URL for POS backend database restoring.</returns>
        public string ExternalUrlPosBackend => userState.GetSettingsDto().ExternalUrlColorHubBackend!;
        
        private string PlatformId => userState.GetSettingsDto().PlatformId!;

        /// <summary>
        /// Restore the whole POS platform.
        /// </summary>
        /// <returns>The URI.</returns>
        private Uri GetRestoreUri() =>
            new Uri(ExternalUrlPosBackend + "/api/" + PlatformId + "/restore");

        /// <summary>
        /// Restore only the given table.
        /// </summary>
        /// <returns>The URI.</returns>
        private Uri GetPartwiseRestoreUri() =>
            new Uri(ExternalUrlPosBackend + "/api/" + PlatformId + "/restorePartwiseBackup");

        /// <summary>
        /// Start restoring backup partwise.
        /// </summary>
        /// <returns>The URI.</returns>
        private Uri GetStartRestoreUri() =>
            new Uri(ExternalUrlPosBackend + "/api/" + PlatformId + "/startPartwiseBackup");

        /// <summary>
        /// Clear tables.
        /// </summary>
        /// <returns>The URI.</returns>
        private Uri GetClearTablesUri() =>
            new Uri(ExternalUrlPosBackend + "/api/" + PlatformId + "/clearTables");

        /// <summary>
        /// Finish restoring backup partwise.
        /// </summary>
        /// <returns>The URI.</returns>
        private Uri GetFinishPartwiseBackupUri() =>
            new Uri(ExternalUrlPosBackend + "/api/" + PlatformId + "/finishPartwiseBackup");

        /// <inheritdoc />
        public async Task ClearTablesAsync(IReadonlyColibriDbConnection selratiaDbConnection, CancellationToken cancellationToken = default)
        {
            // Write connection into this connection for POS backend to use
            await localSettingsWriteService.OverrideColorHubDatabaseConnectionAsync(selratiaDbConnection, cancellationToken).ConfigureAwait(false);
            // Runs only after the connection override above, so the backend clears tables in the
            // database that was just written.
            await ClearTablesAsync(cancellationToken).ConfigureAwait(false);
        }

        /// <inheritdoc />
        public async Task FinishConcernRestoreAsync(IReadonlyColibriDbConnection selratiaDbConnection, CancellationToken ct = default)
        {
            // Write connection into this connection for POS backend to use
            await localSettingsWriteService.OverrideColorHubDatabaseConnectionAsync(selratiaDbConnection, ct).ConfigureAwait(false);
                    
            // Called after all parts were sent, to close the partwise restore begun by the
            // migration history part.
            var uri = GetFinishPartwiseBackupUri();

            logger.DebugFormat("Request to '{0}' for POS restore.", uri);
            
            var response = await concernHttpClient.GetAsync(uri, ct).ConfigureAwait(false);
            
            logger.DebugFormat("Response from POS restore: '{0}'", response.StatusCode);
            // A failed finish throws without logging here; the caller sees the HTTP exception
            // directly.
            response.EnsureSuccessStatusCode();
        }

        private async Task ClearTablesAsync(CancellationToken cancellationToken = default)
        {
            var uri = GetClearTablesUri();
            
            logger.DebugFormat("Request to '{0}' for POS restore.", uri);
            
            var response = await concernHttpClient.GetAsync(uri, cancellationToken).ConfigureAwait(false);
            
            logger.DebugFormat("Response from POS restore: '{0}'", response.StatusCode);
            response.EnsureSuccessStatusCode();
        }

        /// <summary>
        /// Get combined time-out token.
        /// </summary>
        /// <param name="cancellationToken">Parent cancellation-token.</param>
        /// <returns>Cancellation token.</returns>
        private static CancellationToken GetCombinedTimeOutToken(CancellationToken cancellationToken)
        {
            // timeout 10 min
            var timeOutSpan = TimeSpan.FromMinutes(10);

            // Neither token source is disposed, so the ten-minute timer stays alive until it fires
            // even after the upload has finished.
            var combinedTokenSource = CancellationTokenSource.CreateLinkedTokenSource(
                cancellationToken,
                new CancellationTokenSource(timeOutSpan).Token);
            var combinedToken = combinedTokenSource.Token;
            return combinedToken;
        }
    }
}
