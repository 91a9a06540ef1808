/*
 * Builds the list of ColorHub backup parts for a connection, deferring each download. It first
 * overrides the ColorHub connection setting with the given connection. It then fetches part names
 * from {ExternalUrlColorHubBackend}/api/{PlatformId}/backupparts, a path with no v1 segment, and
 * adds a BackupPart named "pos." plus each name. When a part's delegate is called, it re-applies
 * the override, reports progress and returns the body of a GET to backuppart?partname={name} as a
 * stream.
 */
using System;
using System.Collections.Generic;
using System.IO;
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
using Selratia.Framework.Interfaces;
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member
namespace Selratia.Persistence.SqlServer.BackupRestore
{
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member
    public class ColorHubBackupService(
        IColibriLoggerSingleton logger,
        ILocalSettingsWriteService localSettingsWriteService,
        IConcernHttpClient concernHttpClient,
        IUserState userState)
        : IColorHubBackupService
    {
        private readonly IColibriLoggerSingleton logger = logger;
        private readonly ILocalSettingsWriteService localSettingsWriteService = localSettingsWriteService;
        private readonly IConcernHttpClient concernHttpClient = concernHttpClient;
        private readonly IUserState userState = userState;

        /// <summary>
        /// Reads ExternalUrlColorHubBackend from the user settings on every access, so the
        /// delegates use the value current at download time.
        /// </summary>
        public string ExternalUrlPosBackend => userState.GetSettingsDto().ExternalUrlColorHubBackend;
        private string PlatformId => userState.GetSettingsDto().PlatformId;

        public async Task<IReadOnlyCollection<IBackupPart>> GetBackupPartsAsync(
            IReadonlyColibriDbConnection colibriDbConnection, IProgress<ProgressInformation>? progress,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            var backupParts = new List<IBackupPart>();

            try
            {
                await localSettingsWriteService.OverrideColorHubDatabaseConnectionAsync(colibriDbConnection,
                    cancellationToken).ConfigureAwait(false);
            
                // With base B and platform P this gives B/api/P/backupparts.
                var uriText = ExternalUrlPosBackend + "/api/" + PlatformId + "/backupparts";

                var response = await concernHttpClient.GetAsync(new Uri(uriText), cancellationToken)
                    .ConfigureAwait(false);

                logger.DebugFormat("Response from POS backup parts: '{0}'", response.StatusCode);
                response.EnsureSuccessStatusCode();

                // The body is read as a list of part-name strings; an empty list yields an empty
                // collection.
                var parts = await response.Content.ReadAsAsync<IList<string>>(cancellationToken).ConfigureAwait(false);

                // end and counter are shared by every delegate created below. counter rises on
                // each delegate call in call order, so with 4 parts the second download reported
                // is 2 of 4, whichever part it is.
                var end = parts.Count;
                int counter = 0;

                foreach (var part in parts)
                {
                    // The "pos." prefix does not contain "bd.", so BdRestoreService.CanHandle
                    // rejects these parts.
                    var tableName = "pos." + part;

                    backupParts.Add(new BackupPart(tableName, GetBackupPartDelegate));

                    continue;

                    // Declared inside the loop, so it captures this iteration's part and
                    // tableName; it only runs when a consumer asks for the part's stream.
                    async Task<Stream> GetBackupPartDelegate()
                    {
                        progress?.Report(new ProgressInformation(tableName, ProgressInfoType.Ok, 0, ++counter, end));

                        string? backupUri = null;

                        try
                        {
                            // The override is re-applied on each download because the delegate
                            // runs after GetBackupPartsAsync has already returned.
                            await localSettingsWriteService.OverrideColorHubDatabaseConnectionAsync(
                                colibriDbConnection, cancellationToken).ConfigureAwait(false);

                            // The part name is placed into the query string unchanged.
                            backupUri = $"{ExternalUrlPosBackend}/api/{PlatformId}/backuppart?partname={part}";

                            this.logger.DebugFormat("Request for POS backup: '{0}'", backupUri);

                            var response = await concernHttpClient.GetAsync(new Uri(backupUri), cancellationToken)
                                .ConfigureAwait(false);

                            logger.DebugFormat("Response from POS backup: '{0}'", response.StatusCode);
                            response.EnsureSuccessStatusCode();

                            // The stream comes from the response content and is handed to the
                            // caller to consume.
                            return await response.Content.ReadAsStreamAsync().ConfigureAwait(false);
                        }
                        catch (Exception e)
                        {
                            // backupUri is still null in this message if the override failed
                            // before the URI was built.
                            logger.ErrorFormat("Error getting backup with URI '{0}'. Error: '{1}'.", backupUri, e);
                            throw;
                        }
                    }
                }

                return backupParts;
            }
            catch (Exception e)
            {
                // Only listing failures are logged here; download failures happen later inside the
                // delegates and are logged there.
                this.logger.Error("Error getting backup for POS.", e);
                throw;
            }
        }
    }
}
#pragma warning restore CS1591 // Missing XML comment for publicly visible type or member
