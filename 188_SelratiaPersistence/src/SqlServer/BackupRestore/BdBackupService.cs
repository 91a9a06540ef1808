/*
 * Builds the list of Brand and Design backup parts for a connection without downloading them yet.
 * It first points the Brand and Design connection setting at the given connection. It then asks
 * {base}/api/v1/{PlatformId}/backupparts for the part names and adds a BackupPart named "bd." plus
 * each name. Each part's delegate downloads that part as a stream only when a consumer invokes it.
 * On every invocation the delegate re-applies the connection override and reports progress before
 * the download.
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
    public class BdBackupService(
        IColibriLoggerSingleton logger,
        ILocalSettingsWriteService localSettingsWriteService,
        IConcernHttpClient concernHttpClient,
        IUserState userState)
        : IBdBackupService
    {
        private readonly IColibriLoggerSingleton logger = logger;
        private readonly ILocalSettingsWriteService localSettingsWriteService = localSettingsWriteService;
        private readonly IConcernHttpClient concernHttpClient = concernHttpClient;
        private readonly IUserState userState = userState;

        /// <summary>
        /// Both values are read from the user settings on every access, so each delegate uses the
        /// values current when it runs, not those at listing time.
        /// </summary>
        private string ExternalUrlBrandAndDesignBackend => userState.GetSettingsDto().ExternalUrlBrandAndDesignBackend;
        private string PlatformId => userState.GetSettingsDto().PlatformId;

        public async Task<IReadOnlyCollection<IBackupPart>> GetBackupPartsAsync(
            IReadonlyColibriDbConnection colibriDbConnection, IProgress<ProgressInformation>? progress,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            var backupParts = new List<IBackupPart>();

            try
            {
                await localSettingsWriteService.OverrideBrandAndDesignDatabaseConnectionAsync(colibriDbConnection,
                    cancellationToken).ConfigureAwait(false);
            
                // With base B and platform P this gives B/api/v1/P/backupparts.
                var uri = new Uri(ExternalUrlBrandAndDesignBackend + "/api/v1/" + PlatformId + "/backupparts");

                var response = await concernHttpClient.GetAsync(uri, cancellationToken).ConfigureAwait(false);

                logger.DebugFormat("Response from BD backup part: '{0}'", response.StatusCode);
                response.EnsureSuccessStatusCode();

                // The body is read as a list of part-name strings; an empty list yields an empty
                // collection.
                var parts = await response.Content.ReadAsAsync<IList<string>>(cancellationToken).ConfigureAwait(false);

                // end and counter are shared by every delegate created below. counter rises on
                // each delegate call in call order, so with 3 parts the first download reported is
                // 1 of 3, whichever part it is.
                var end = parts.Count;
                int counter = 0;

                foreach (var part in parts)
                {
                    // The "bd." prefix is what BdRestoreService.CanHandle matches when these parts
                    // are restored.
                    var tableName = "bd." + part;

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
                            await localSettingsWriteService.OverrideBrandAndDesignDatabaseConnectionAsync(
                                colibriDbConnection, cancellationToken).ConfigureAwait(false);

                            backupUri = $"{ExternalUrlBrandAndDesignBackend}/api/v1/{PlatformId}/backuppart?partname={part}";

                            this.logger.DebugFormat("Request for BD backup: '{0}'", backupUri);

                            var response = await concernHttpClient.GetAsync(new Uri(backupUri), cancellationToken)
                                .ConfigureAwait(false);

                            logger.DebugFormat("Response from BD backup: '{0}'", response.StatusCode);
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
                // Only failures while listing are logged here; failures inside a delegate happen
                // later and are logged in the delegate's own catch.
                this.logger.Error("Error getting backup in BD.", e);
                throw;
            }
        }
    }
}
#pragma warning restore CS1591 // Missing XML comment for publicly visible type or member
