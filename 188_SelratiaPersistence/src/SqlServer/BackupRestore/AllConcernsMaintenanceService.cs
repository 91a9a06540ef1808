/*
 * Runs database optimization for every enabled concern, one after another, against a given
 * database. The service list always starts with the col maintenance service. The color hub and
 * brand-and-design services follow only when the application flags require them. Before any
 * concern runs, the user database connection is pointed at the target database and the JWT options
 * are ensured. Each concern's optimization is then awaited in list order.
 */
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence;

namespace Selratia.Persistence.SqlServer.BackupRestore;

public class AllConcernsMaintenanceService : IAllConcernsMaintenanceService
{
    private readonly IColorHubMaintenanceService colorHubMaintenanceService;

    private readonly IBdMaintenanceService bdMaintenanceService;

    private readonly IApplicationRichClient applicationRichClient;

    private readonly IUserDbConnection userDbConnection;

    private readonly IPreLoginJwtService preLoginJwtService;

    private readonly IColMaintenanceService colMaintenanceService;

    public AllConcernsMaintenanceService(IColorHubMaintenanceService colorHubMaintenanceService, IBdMaintenanceService bdMaintenanceService,
        IApplicationRichClient applicationRichClient, IUserDbConnection userDbConnection, IPreLoginJwtService preLoginJwtService, IColMaintenanceService colMaintenanceService)
    {
        this.colorHubMaintenanceService = colorHubMaintenanceService;
        this.bdMaintenanceService = bdMaintenanceService;
        this.applicationRichClient = applicationRichClient;
        this.userDbConnection = userDbConnection;
        this.preLoginJwtService = preLoginJwtService;
        this.colMaintenanceService = colMaintenanceService;
    }

    /// <summary>
    /// Unlike the backup and restore selectors, this list is never empty: the col service is added
    /// unconditionally. For example, with only the brand-and-design flag set, the order is col,
    /// then brand-and-design.
    /// </summary>
    private IConcernMaintenanceService[] GetConcernMaintenanceServices()
    {
        List<IConcernMaintenanceService> concernMaintenanceServices = new();
        concernMaintenanceServices.Add(colMaintenanceService);
        if (applicationRichClient.RequireColorHub) {
            concernMaintenanceServices.Add(colorHubMaintenanceService);
        }
        if (applicationRichClient.RequireBrandAndDesign) {
            concernMaintenanceServices.Add(bdMaintenanceService);
        }
        return concernMaintenanceServices.ToArray();
    }

    public Task OptimizeDatabaseAsync(IReadonlyColibriDbConnection colibriDbConnection, CancellationToken cancellationToken = default)
        => OptimizeDatabaseAsync(GetConcernMaintenanceServices(), colibriDbConnection, cancellationToken);

    private async Task OptimizeDatabaseAsync(
        IEnumerable<IConcernMaintenanceService> concernMaintenanceServices,
        IReadonlyColibriDbConnection colibriDbConnection, CancellationToken ct = default)
    {
        // Setup happens once per call and before the first concern runs.
        userDbConnection.TrySetColibriDbConnection(colibriDbConnection);
        await preLoginJwtService.EnsureJwtOptionsWrittenAsync(ct).ConfigureAwait(false);
        // Awaiting inside the loop keeps the concerns strictly sequential. A failure in one stops
        // the later ones from running.
        foreach (var concernMaintenanceService in concernMaintenanceServices) {
            await concernMaintenanceService.OptimizeDatabaseAsync(colibriDbConnection, ct).ConfigureAwait(false);
        }
    }
}
