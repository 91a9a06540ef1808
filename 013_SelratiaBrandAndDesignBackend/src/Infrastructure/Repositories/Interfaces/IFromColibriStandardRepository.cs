/*
 * Asynchronous access to standards: fetch them by oids, map recipe oids to standard oids through a
 * Guid-to-Guid dictionary, and run a paged, filtered search.
 */
using Selratia.BrandAndDesign.Backend.Adapters.Facades;
using Selratia.BrandAndDesign.Backend.Infrastructure.SelratiaApi.Dtos;

namespace Selratia.BrandAndDesign.Backend.Infrastructure.Repositories.Interfaces;

public interface IFromColibriStandardRepository
{
    Task<List<StandardDpo>> GetStandardsAsync(IEnumerable<Guid> oids, CancellationToken ct = default);
    Task<IDictionary<Guid, Guid>> ResolveRecipesToStandardsAsync(IEnumerable<Guid> recipeOids, CancellationToken ct = default);
    /// <summary>
    /// Every filter is nullable, so a caller can leave any criterion unset. The paging arguments
    /// are required, and ct has no default here, unlike in the other two methods.
    /// </summary>
    Task<List<StandardSearchDpo>> SearchAsync(
        string? name,
        string? id,
        LifeCycleStatusEnum? status,
        Guid? folderOid,
        Guid? substrateOid,
        double? cieL,
        double? cieA,
        double? cieB,
        double? deltaE,
        double? deltaE00,
        DateTime? creationDateStart,
        DateTime? creationDateEnd,
        DateTime? modificationDateStart,
        DateTime? modificationDateEnd,
        string? customPropertyString,
        int pageSize,
        int pageNumber,
        CancellationToken ct);
}
