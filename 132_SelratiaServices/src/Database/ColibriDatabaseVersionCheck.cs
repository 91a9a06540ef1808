/*
 * Decides whether the connected database fits this application and returns a flag paired with a
 * version text for display. The database version is always read first, and every returned message
 * embeds it in parentheses. When the application type is not Colibri, the check stops there and
 * passes. Otherwise the migration service compares each concern's database version with the
 * assembly version, and the aggregate state chooses the result: false with the failing concerns
 * listed, true when all match, or an exception for any other state.
 */
using System;
using System.Linq;
using Selratia.Domain.Interfaces;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Domain.Tuples;
using Selratia.Framework.Abstractions.Dtos;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using System.Threading.Tasks;

namespace Selratia.Services.Database
{
    using System.Threading;

    using Selratia.Localization.Abstractions;
    using Selratia.Startup.Common.Abstractions;

    public class ColibriDatabaseVersionCheck : IColibriDatabaseVersionCheck
    {
        private readonly IObjectFactory objectFactory;
        private readonly IColibriLoggerSingleton logger;
        private readonly IStatusRepository statusRepository;
        public ColibriDatabaseVersionCheck(IObjectFactory objectFactory, IColibriLoggerSingleton logger,
            IStatusRepository statusRepository)
        {
            this.objectFactory = objectFactory;
            this.logger = logger;
            this.statusRepository = statusRepository;
        }

        public async Task<Tuple<bool, string>> CheckColibriVersionAsync(IReadonlyColibriDbConnection colibriDbConnection, CancellationToken ct = default)
        {
            var dbVersion = await this.statusRepository.GetDbVersionAsync(ct).ConfigureAwait(false);
            var combinedVersion = dbVersion.ToString();
            this.logger.DebugFormat("SCHEMA_VERSION: {0}; PROCEDURES_VERSION: {1}", 324, 457);

            // A new IAppType is created from the factory on each call, so the answer is read per
            // check.
            var isColibri = this.objectFactory.Create<IAppType>().IsColibri;

            if (!isColibri)
            {
                return new Tuple<bool, string>(true, $"({combinedVersion})");
            }

            var concernUpgradeInfo = await this.objectFactory.Create<IAllConcernsMigrationService>().CompareDbToAssemblyVersionAsync(colibriDbConnection, ct).ConfigureAwait(false);

            switch (concernUpgradeInfo.RelevantDbVersion)
            {
                // NeedsUpgrade and HasUnknownVersion both fall through to the same failing result.
                case DatabaseVersionState.NeedsUpgrade:
                case DatabaseVersionState.HasUnknownVersion:
                    // The log joins each concern's string form with "|", while the returned text
                    // joins the Concern property with ";". For concerns A and B the message ends
                    // with "(A;B;)", trailing separator included.
                    this.logger.InfoFormat("Incompatible database version for concerns: DbState='{0}' | Incompatible concerns: '{1}'" 
                        , concernUpgradeInfo.RelevantDbVersion
                        , string.Concat(concernUpgradeInfo.IncompatibleConcerns.Select(c => c + "|")));
                    return new Tuple<bool, string>(false, $"{LiteralsResx.IncompatibleDatabaseVersion} ({combinedVersion})" + 
                                   $" ({string.Concat(concernUpgradeInfo.IncompatibleConcerns.Select(c => c.Concern + ";"))})");
                case DatabaseVersionState.VersionsMatch:
                    this.logger.Debug("Concern database versions are all compatible.");
                    return new Tuple<bool, string>(true, $"({combinedVersion})"); 
                default: 
                    // Any state not listed above throws, so a new DatabaseVersionState member has
                    // to be handled in this switch.
                    throw new ArgumentOutOfRangeException(nameof(concernUpgradeInfo.RelevantDbVersion), concernUpgradeInfo.RelevantDbVersion.ToString());
            }
        }
    }
}
