/*
 * Checks and upgrades the database schema version of every enabled concern. The concern list
 * always begins with the colibri migration service, followed by the optional concerns whose
 * application flags are set. The version check starts all concern comparisons concurrently, logs
 * each result, and reduces them to one overall state, with obsolete taking priority over
 * needs-upgrade. The upgrade path first sets the user database connection and ensures the JWT
 * options. It then runs each concern's upgrade sequentially and reports whether any of them did
 * something.
 */
using Selratia.Domain;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tuples;
using Selratia.Framework.Abstractions.Dtos;

namespace Selratia.Persistence.SqlServer.BackupRestore;

public class AllConcernsMigrationService : IAllConcernsMigrationService
{
    private IColorHubMigrationService colorHubMigrationService;
    private IBdMigrationService bdMigrationService;
    private IMatchMigrationService matchMigrationService;
    private IPreLoginJwtService preLoginJwtService;
    private IColibriLoggerSingleton logger;
    private IApplicationRichClient applicationRichClient;
    private readonly IUserDbConnection userDbConnection;
    private readonly IColibriMigrationService colibriMigrationService;
    private readonly IScientificEngineMigrationService scientificEngineMigrationService;
    private readonly IEvaluationMigrationService evaluationMigrationService;

    public AllConcernsMigrationService(IColorHubMigrationService colorHubMigrationService, IBdMigrationService bdMigrationService, IMatchMigrationService matchMigrationService, IPreLoginJwtService preLoginJwtService, IColibriLoggerSingleton logger, IApplicationRichClient applicationRichClient, IUserDbConnection userDbConnection, IColibriMigrationService colibriMigrationService, IScientificEngineMigrationService scientificEngineMigrationService, IEvaluationMigrationService evaluationMigrationService)
    {
        this.colorHubMigrationService = colorHubMigrationService;
        this.bdMigrationService = bdMigrationService;
        this.matchMigrationService = matchMigrationService;
        this.preLoginJwtService = preLoginJwtService;
        this.logger = logger;
        this.applicationRichClient = applicationRichClient;
        this.userDbConnection = userDbConnection;
        this.colibriMigrationService = colibriMigrationService;
        this.scientificEngineMigrationService = scientificEngineMigrationService;
        this.evaluationMigrationService = evaluationMigrationService;
    }

    /// <summary>
    /// The fixed order is colibri, color hub, brand-and-design, matching, evaluation, then
    /// scientific engine. Later code relies on this order only for logging and for the order of the
    /// upgrades.
    /// </summary>
    private IConcernMigrationService[] GetConcernMigrationServices()
    {
        var concernMigrationServices = new List<IConcernMigrationService> { colibriMigrationService };
        if (applicationRichClient.RequireColorHub) {
            concernMigrationServices.Add(colorHubMigrationService);
        }
        if (applicationRichClient.RequireBrandAndDesign) {
            concernMigrationServices.Add(bdMigrationService);
        }
        if (applicationRichClient.RequireMatching) {
            concernMigrationServices.Add(matchMigrationService);
        }
        if (applicationRichClient.RequireEvaluation) {
            concernMigrationServices.Add(evaluationMigrationService);
        }
        if (applicationRichClient.RequirescientificEngine) {
            concernMigrationServices.Add(scientificEngineMigrationService);
        }
        return concernMigrationServices.ToArray();
    }

    public async Task<AllConcernUpgradeInfo> CompareDbToAssemblyVersionAsync(IReadonlyColibriDbConnection colibriDbConnection,
        CancellationToken ct = default)
    {
        var concernMigrationServices = GetConcernMigrationServices();
        List<Task<ConcernUpgradeInfo>> tasks = [];

        // The comparison path ensures the JWT options but does not set the user database
        // connection; only the upgrade path does that.
        await preLoginJwtService.EnsureJwtOptionsWrittenAsync(ct).ConfigureAwait(false);

        // Each task is started without being awaited here, so all comparisons run concurrently.
        foreach (var concernMigrationService in concernMigrationServices) {
            var task = concernMigrationService.CompareDbToAssemblyVersionAsync(colibriDbConnection, ct);
            tasks.Add(task);
        }

        // The results come back in the same order as the tasks. If any comparison throws, awaiting
        // this rethrows that exception and nothing is logged.
        var concernVersionComparisons = await Task.WhenAll(tasks).ConfigureAwait(false);
        foreach (var concernVersionComparison in concernVersionComparisons) {
            logger.Info(concernVersionComparison.ToString());
        }

        if (concernMigrationServices.Length != concernVersionComparisons.Length) {
            logger.WarnFormat("Unexpected number of concern upgrade infos ({0} vs. {1})", concernMigrationServices.Length, concernVersionComparisons.Length);
        }
        // Obsolete outranks NeedsUpgrade. For example, states [VersionsMatch, NeedsUpgrade,
        // Obsolete] give Obsolete, listing only the obsolete concern as affected while still
        // carrying all three comparisons.
        var obsoleteDbs = concernVersionComparisons.Where(i => i.DbState == DatabaseVersionState.Obsolete).ToArray();
        if (obsoleteDbs.Length > 0) {
            return new AllConcernUpgradeInfo(DatabaseVersionState.Obsolete, obsoleteDbs, concernVersionComparisons);
        }
        var updatableDbs = concernVersionComparisons.Where(i => i.DbState == DatabaseVersionState.NeedsUpgrade).ToArray();
        if (updatableDbs.Length > 0) {
            return new AllConcernUpgradeInfo(DatabaseVersionState.NeedsUpgrade, updatableDbs, concernVersionComparisons);
        }
        // This branch is reached only when nothing is obsolete or upgradable. If any comparison
        // has some other state, All is false and the method throws.
        if (concernVersionComparisons.All(i => i.DbState == DatabaseVersionState.VersionsMatch)) {
            return new AllConcernUpgradeInfo(DatabaseVersionState.VersionsMatch, [], concernVersionComparisons);
        }

        throw new Exception("Something went wrong when checking concern database versions");
    }

    public async Task<bool> TryUpgradeDbsAsync(IReadonlyColibriDbConnection colibriDbConnection,
        IProgress<ProgressInformation> progress, CancellationToken ct = default)
    {
        // A null connection throws at once, before any service is picked or any setup runs.
        ArgumentNullException.ThrowIfNull(colibriDbConnection);
        var concernMigrationServices = GetConcernMigrationServices();
        bool result = false;
        userDbConnection.TrySetColibriDbConnection(colibriDbConnection);
        await preLoginJwtService.EnsureJwtOptionsWrittenAsync(ct).ConfigureAwait(false);
        foreach (var concernMigrationService in concernMigrationServices) {
            // The awaited call sits on the left of the OR so that every concern's upgrade runs
            // even once result is already true. Reversing the operands would short-circuit and
            // skip the later upgrades. For example, concern results [false, true, false] give
            // true.
            result = await concernMigrationService.TryUpgradeDbAsync(colibriDbConnection, progress, ct).ConfigureAwait(false) || result;
        }

        return result;
    }
}
