using System;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Tuples;

namespace Selratia.Domain.Interfaces.Persistence;

/// <summary>
/// Checks and upgrades every concern of a database, and on failure undoes those that had already
/// been migrated.
/// </summary>
public interface IAllConcernsMigrationService
{
    /// <summary>
    /// Gets the current DB version and the needed version you would have if the Backup gets restored
    /// The BackUp is in this case the .cbak file (old data format)
    /// </summary>
    Task<AllConcernUpgradeInfo> CompareDbToAssemblyVersionAsync(IReadonlyColibriDbConnection colibriDbConnection,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Updates all Concerns. Returns false if one of them fails. In that case, all migrations, which already worked, will be undone
    /// </summary>
    Task<bool> TryUpgradeDbsAsync(IReadonlyColibriDbConnection colibriDbConnection, IProgress<ProgressInformation> progress,
        CancellationToken cancellationToken = default);
}
