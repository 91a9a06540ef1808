/*
 * Declares asynchronous lookups of color quality jobs: a paged search driven by a parameter
 * object, fetches of templates by one id or a list of ids, and matches by template and brand item.
 * The single-pair match returns flat job results, while the list-based match returns grouped
 * results.
 */
using Selratia.Library.Backend.Adapters.Entities.Parameters;
using Selratia.Library.Backend.Adapters.Entities.Results;
using Selratia.Library.Backend.Infrastructure.Persister;
using Selratia.Library.Backend.Infrastructure.Persister.IncludeEnums;
using Microsoft.EntityFrameworkCore;

namespace Selratia.Library.Backend.Adapters.Repositories;

public interface IColorQualitySearchRepository
{
    Task<PagedList<ColorQualityJobSearchResult>> SearchColorQualitiesAsync(
        ColorQualityJobSearchParameters recipeSearchParameters);

    Task<ColorQualityJobSearchResult?> GetTemplateSingleAsync(Guid oid);
    Task<IList<ColorQualityJobSearchResult>> GetTemplatesAsync(IList<Guid> oids);
    Task<IList<ColorQualityJobSearchResult>> SearchByTemplateAndBrandItem(Guid colorQualityTemplateOid, Guid brandItemOid);
    Task<IList<ColorQualityJobGroupSearchResult>> SearchByTemplatesAndBrandItems(IList<Guid> colorQualityTemplateOids, IList<Guid> brandItemOids);
}
