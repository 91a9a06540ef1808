/*
 * Asynchronous searches for color quality jobs by template and brand item, either for one pair of
 * oids or batched over collections of them.
 */
using Selratia.BrandAndDesign.Abstractions;
using Selratia.BrandAndDesign.Backend.Adapters.Facades;

namespace Selratia.BrandAndDesign.Backend.Infrastructure.Repositories.Interfaces;

public interface IFromColibriColorQualityJobRepository
{
    Task<List<ColorQualityJobDpo>> SearchByBrandItemAndTemplateAsync(
        Guid colorQualityTemplateOid, Guid brandItemOid,
        CancellationToken ct = default);

    /// <summary>
    /// The result is keyed by the (TemplateOid, BrandItemOid) tuple, and each key maps to its own
    /// list of jobs, so the caller gets many combinations from a single call.
    /// </summary>
    Task<Dictionary<(Guid TemplateOid, Guid BrandItemOid), List<ColorQualityJobDpo>>> SearchByBrandItemsAndTemplatesAsync(
        IReadOnlyCollection<Guid> colorQualityTemplateOids,
        IReadOnlyCollection<Guid> brandItemOids,
        CancellationToken ct = default);
}
