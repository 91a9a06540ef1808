/*
 * Exposes color quality job searches over a search repository. The paged search first turns the
 * custom property string into property filters and the optional CIELAB values and delta limits
 * into a boundary through the CIELAB service. It then bundles every filter into one parameters
 * object for the repository. The other methods forward template and brand item lookups unchanged.
 */
using Selratia.Library.Backend.Adapters.Entities.Parameters;
using Selratia.Library.Backend.Adapters.Entities.Results;
using Selratia.Library.Backend.Adapters.Repositories;
using Selratia.Library.Backend.UseCases;

namespace Selratia.Library.Backend.Adapters.Facades;

public class ColorQualityJobSearchFacade
{
  private readonly IColorQualitySearchRepository searchRepository;
  private readonly ICieLabService cieLabService;

  public ColorQualityJobSearchFacade(IColorQualitySearchRepository searchRepository,
    ICieLabService cieLabService)
  {
    this.searchRepository = searchRepository;
    this.cieLabService = cieLabService;
  }

  public Task<PagedList<ColorQualityJobSearchResult>> SearchAsync(
    string name,
    string id,
    Guid? brandOid,
    Guid? subBrandOid,
    string sku,
    string targetName,
    string targetId,
    Guid? userGroupOid,
    double? cieL,
    double? cieA,
    double? cieB,
    double? deltaE,
    double? deltaE00,
    DateTime? creationDateStart,
    DateTime? creationDateEnd,
    DateTime? modificationDateStart,
    DateTime? modificationDateEnd,
    string customPropertyString,
    int pageSize, int pageNumber)
  {
    // Parsing runs first, so a malformed property string throws ArgumentException before the
    // CIELAB service or the repository is called; a null or blank string yields no property
    // filters.
    var propertySearches = CustomPropertiesStringParser.Parse(customPropertyString);
    // All five colour values go to the service together, and how missing values are treated is
    // decided there.
    var cieLabBoundary = cieLabService.TryGetCieLabBoundaries(cieL, cieA, cieB, deltaE, deltaE00);
    // Page arguments are passed number first, the reverse of this method's signature order.
    var parameters = new ColorQualityJobSearchParameters(name, id, brandOid, subBrandOid, sku, targetName, targetId, userGroupOid, cieLabBoundary, creationDateStart, creationDateEnd, modificationDateStart, modificationDateEnd, propertySearches, pageNumber, pageSize);
    return searchRepository.SearchColorQualitiesAsync(parameters);
  }

  public Task<ColorQualityJobSearchResult> GetTemplateDetailsSingleAsync(Guid oid)
  {
    return searchRepository.GetTemplateSingleAsync(oid);
  }

  public Task<IList<ColorQualityJobSearchResult>> GetTemplateDetailsAsync(IList<Guid> oids)
  {
    return searchRepository.GetTemplatesAsync(oids);
  }

  public virtual Task<IList<ColorQualityJobSearchResult>> SearchJobsByTemplateAndBrandItemAsync(Guid colorQualityTemplateOid, Guid brandItemOid)
  {
    return searchRepository.SearchByTemplateAndBrandItem(colorQualityTemplateOid, brandItemOid);
  }

  public virtual Task<IList<ColorQualityJobGroupSearchResult>> SearchJobsByTemplatesAndBrandItemsAsync(IList<Guid> colorQualityTemplateOids, IList<Guid> brandItemOids)
  {
    return searchRepository.SearchByTemplatesAndBrandItems(colorQualityTemplateOids, brandItemOids);
  }
}
