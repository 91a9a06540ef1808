using System;
using System.Threading;
using System.Threading.Tasks;

using Selratia.Domain;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Tuples;
using Selratia.Framework.Abstractions.Dtos;

namespace Selratia.Persistence.SqlServer.BackupRestore
{
    /// <summary>
    /// Service to check versions of database and assembly for match backend database (Color Analysis).
    /// Version is always Ok, as we do not know the color analysis version.
    /// </summary>
    public class MatchMigrationService : IMatchMigrationService
    {
        /// <inheritdoc />
        public Task<ConcernUpgradeInfo> CompareDbToAssemblyVersionAsync(IReadonlyColibriDbConnection selratiaDbConnection, CancellationToken cancellationToken = default)
        {
            // Always reports Ok with an empty label, since no match database version can be
            // checked.
            return Task.FromResult(new ConcernUpgradeInfo(DatabaseVersionState.VersionsMatch, ""));
        }

        /// <inheritdoc />
        public Task<bool> TryUpgradeDbAsync(IReadonlyColibriDbConnection selratiaDbConnection, IProgress<ProgressInformation> progress, CancellationToken cancellationToken = default)
        {
            // Nothing is upgraded; true keeps upgrade loops over all backends from stopping here.
            return Task.FromResult(true);
        }
    }
}
