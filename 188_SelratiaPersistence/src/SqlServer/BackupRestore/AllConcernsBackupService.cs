/*
 * Collects backup parts from the per-concern backup services that the application's flags enable,
 * and returns them as one flat collection. The public method picks the services, then hands them
 * to a private worker. The worker first points the user database connection at the given database
 * and makes sure the JWT options are written. It then asks each service in turn for its parts,
 * appending them in the order the services were picked.
 */
using Selratia.Domain;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence;

namespace Selratia.Persistence.SqlServer.BackupRestore;

public class AllConcernsBackupService : IAllConcernsBackupService
{
    private readonly IColorHubBackupService colorHubBackupService;

    private readonly IBdBackupService bdBackupService;

    private readonly IApplicationRichClient applicationRichClient;

    private readonly IUserDbConnection userDbConnection;

    private readonly IPreLoginJwtService preLoginJwtService;

    public AllConcernsBackupService(IColorHubBackupService colorHubBackupService, IBdBackupService bdBackupService,
        IApplicationRichClient applicationRichClient, IUserDbConnection userDbConnection, IPreLoginJwtService preLoginJwtService)
    {
        this.colorHubBackupService = colorHubBackupService;
        this.bdBackupService = bdBackupService;
        this.applicationRichClient = applicationRichClient;
        this.userDbConnection = userDbConnection;
        this.preLoginJwtService = preLoginJwtService;
    }

    /// <summary>
    /// The color hub service comes first and the brand-and-design service second, each only when
    /// its flag is set. With neither flag set the array is empty, so the backup yields an empty
    /// collection.
    /// </summary>
    private IConcernBackupService[] GetConcernBackupServices()
    {
        List<IConcernBackupService> concernMigrationServices = new();
        if (applicationRichClient.RequireColorHub) {
            concernMigrationServices.Add(colorHubBackupService);
        }
        if (applicationRichClient.RequireBrandAndDesign) {
            concernMigrationServices.Add(bdBackupService);
        }
        return concernMigrationServices.ToArray();
    }

    public Task<IReadOnlyCollection<IBackupPart>> GetBackupPartsAsync(IReadonlyColibriDbConnection colibriDbConnection,
        IProgress<ProgressInformation> progress, CancellationToken ct = default)
        => GetBackupPartsAsync(GetConcernBackupServices(), colibriDbConnection, progress, ct);

    private async Task<IReadOnlyCollection<IBackupPart>> GetBackupPartsAsync(
        IEnumerable<IConcernBackupService> concernBackupServices,
        IReadonlyColibriDbConnection colibriDbConnection,
        IProgress<ProgressInformation> progress, CancellationToken ct = default)
    {
        List<IBackupPart> result = [];
        // Both setup steps run once, before the loop, so they come before every concern call.
        userDbConnection.TrySetColibriDbConnection(colibriDbConnection);
        await preLoginJwtService.EnsureJwtOptionsWrittenAsync(ct).ConfigureAwait(false);

        // The services are awaited one after another, not in parallel. An exception from any of
        // them ends the method, and the parts gathered so far are not returned.
        foreach (var concernBackupService in concernBackupServices) {
            result.AddRange(await concernBackupService.GetBackupPartsAsync(colibriDbConnection, progress, ct).ConfigureAwait(false));
        }

        return result;
    }
}
