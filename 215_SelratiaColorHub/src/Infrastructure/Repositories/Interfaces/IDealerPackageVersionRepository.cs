/*
 * Declares dealer package version queries, several returning DealerPackageVersionNoJson
 * projections, while the version's JSON is fetched on its own through GetJsonByVersionId.
 */
using Selratia.ColorHub.Domain.PackageAggregate;
using Selratia.ColorHub.Utils;

namespace Selratia.ColorHub.Infrastructure.Repositories.Interfaces;

public interface IDealerPackageVersionRepository : IBaseRepository<DealerPackageVersion>
{
    Task<IList<DealerPackageVersionNoJson>> GetVersionsFromDealerPackage(Guid packageId);
    Task<DealerPackageVersion> GetByVersion(Guid packageId, string version);
    Task<IList<Guid>> FindIdsByDealerPackageId(Guid packageId);
    Task<DealerPackageVersionNoJson> FindByIdNoJson(Guid id);
    /// <summary>
    /// Unlike the other members this is synchronous, returning StreamableDisposible rather than a
    /// Task.
    /// </summary>
    StreamableDisposible GetJsonByVersionId(Guid id);
}
