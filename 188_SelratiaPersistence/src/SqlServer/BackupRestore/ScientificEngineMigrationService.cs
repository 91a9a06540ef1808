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
    /// Service to check versions of database and assembly for scientific engine backend database.
    /// Version is always Ok, as we do not know scientific engine version.
    /// </summary>
    public class ScientificEngineMigrationService : IScientificEngineMigrationService
    {
        /// <inheritdoc />
        public Task<ConcernUpgradeInfo> CompareDbToAssemblyVersionAsync(IReadonlyColibriDbConnection selratiaDbConnection, CancellationToken cancellationToken = default)
        {
            // Always Ok; the "se" label just marks the source.
            return Task.FromResult(new ConcernUpgradeInfo(DatabaseVersionState.VersionsMatch, "se"));
        }

        /// <inheritdoc />
        public Task<bool> TryUpgradeDbAsync(IReadonlyColibriDbConnection selratiaDbConnection, IProgress<ProgressInformation> progress, CancellationToken cancellationToken = default)
        {
            // No upgrade happens; true lets the overall upgrade continue.
            return Task.FromResult(true);
        }
    }
}
