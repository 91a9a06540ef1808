/*
 * Routes restore work to the per-concern restore services that the application flags enable. The
 * color hub service comes first, then brand-and-design. Each operation ensures the JWT options are
 * written before touching any concern. A single backup part goes to the first service that says it
 * can handle it. Clearing tables and finishing a restore run across every enabled service in turn.
 * Only table clearing also points the user database connection at the given database.
 */
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence;

namespace Selratia.Persistence.SqlServer.BackupRestore;

public class AllConcernsRestoreService : IAllConcernsRestoreService
{
    private readonly IColorHubRestoreService colorHubRestoreService;

    private readonly IBdRestoreService bdRestoreService;

    private readonly IPreLoginJwtService preLoginJwtService;

    private readonly IApplicationRichClient applicationRichClient;

    private readonly IUserDbConnection userDbConnection;

    public AllConcernsRestoreService(IColorHubRestoreService colorHubRestoreService, IBdRestoreService bdRestoreService,
        IPreLoginJwtService preLoginJwtService, IApplicationRichClient applicationRichClient,
        IUserDbConnection userDbConnection)
    {
        this.colorHubRestoreService = colorHubRestoreService;
        this.bdRestoreService = bdRestoreService;
        this.preLoginJwtService = preLoginJwtService;
        this.applicationRichClient = applicationRichClient;
        this.userDbConnection = userDbConnection;
    }

    /// <summary>
    /// This path does not set the user database connection; it only ensures the JWT options.
    /// </summary>
    public Task<bool> TryHandleAsync(IBackupPart backupPart, CancellationToken cancellationToken = default)
        => TryHandleAsync(GetConcernRestoreServices(), backupPart, cancellationToken);

    public Task ClearTablesAsync(IReadonlyColibriDbConnection colibriDbConnection, CancellationToken cancellationToken = default)
        => ClearTablesAsync(colibriDbConnection, GetConcernRestoreServices(), cancellationToken);

    /// <summary>
    /// The list can be empty when neither flag is set. In that case no part is handled, and
    /// clearing or finishing does nothing beyond the JWT setup.
    /// </summary>
    private IEnumerable<IConcernRestoreService> GetConcernRestoreServices()
    {
        List<IConcernRestoreService> concernMigrationServices = new();
        if (applicationRichClient.RequireColorHub) {
            concernMigrationServices.Add(colorHubRestoreService);
        }
        if (applicationRichClient.RequireBrandAndDesign) {
            concernMigrationServices.Add(bdRestoreService);
        }
        return concernMigrationServices.ToArray();
    }

    private async Task<bool> TryHandleAsync(
        IEnumerable<IConcernRestoreService> concernRestoreServices,
        IBackupPart backupPart,
        CancellationToken ct = default)
    {
        await preLoginJwtService.EnsureJwtOptionsWrittenAsync(ct).ConfigureAwait(false);
        foreach (var concernRestoreService in concernRestoreServices) {
            // The first service whose CanHandle accepts the part decides the result, and later
            // services never see that part. A part no service accepts gives false.
            if (concernRestoreService.CanHandle(backupPart)) {
                return await concernRestoreService.TryHandleAsync(backupPart, ct).ConfigureAwait(false);
            }
        }

        return false;
    }

    private async Task<bool> ClearTablesAsync(
        IReadonlyColibriDbConnection colibriDbConnection,
        IEnumerable<IConcernRestoreService> concernRestoreServices,
        CancellationToken ct = default)
    {
        // The connection is set before the JWT setup and before any table is cleared, matching the
        // order used by the backup and maintenance services.
        userDbConnection.TrySetColibriDbConnection(colibriDbConnection);
        await preLoginJwtService.EnsureJwtOptionsWrittenAsync(ct).ConfigureAwait(false);
        foreach (var concernRestoreService in concernRestoreServices) {
            await concernRestoreService.ClearTablesAsync(colibriDbConnection, ct).ConfigureAwait(false);
        }

        return false;
    }

    /// <summary>
    /// Like TryHandleAsync, finishing does not set the user database connection.
    /// </summary>
    public Task FinishConcernRestore(IReadonlyColibriDbConnection colibriDbConnection, CancellationToken ct)
        => FinishConcernRestoreAsync(colibriDbConnection, GetConcernRestoreServices(), ct);

    private async Task FinishConcernRestoreAsync(IReadonlyColibriDbConnection colibriDbConnection, 
        IEnumerable<IConcernRestoreService> concernRestoreServices, 
        CancellationToken ct)
    {
        await preLoginJwtService.EnsureJwtOptionsWrittenAsync(ct).ConfigureAwait(false);
        // Each concern finishes in turn, and an exception stops the remaining ones.
        foreach (var concernRestoreService in concernRestoreServices) {
            await concernRestoreService.FinishConcernRestoreAsync(colibriDbConnection, ct).ConfigureAwait(false);
        }
    }
}
