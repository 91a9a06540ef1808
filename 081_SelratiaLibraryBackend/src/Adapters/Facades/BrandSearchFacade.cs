/*
 * Builds the query object for a brand search from loose filter arguments. The free-text custom
 * property filter is parsed first, and then every argument goes into one BrandSearchParameters
 * value, which also supplies the page numbers for the result.
 */
using Selratia.Library.Backend.Abstractions.Enums;
using Selratia.Library.Backend.Adapters.Entities.Parameters;
using Selratia.Library.Backend.Adapters.Entities.Results;

namespace Selratia.Library.Backend.Adapters.Facades;

public class BrandSearchFacade
{
    public Task<PagedList<BrandSearchResult>> SearchAsync(Guid oid, string? name, string? id, LifeCycleStatusEnum? status, LifeCycleStatusEnum? subBrandStatus,
        string? standardName, DateTime? creationDateStart, DateTime? creationDateEnd, DateTime? modificationDateStart,
        DateTime? modificationDateEnd,
        string? customPropertyString, int pageSize, int pageNumber)
    {
        var customProperties = CustomPropertiesStringParser.Parse(customPropertyString);
        // The status enums are cast to nullable int, so an absent filter stays null. The
        // constructor takes pageNumber before pageSize, the reverse of this method's parameter
        // order.
        var query = new BrandSearchParameters(oid, name, id, (int?)status, (int?)subBrandStatus, standardName, creationDateStart, creationDateEnd, modificationDateStart, modificationDateEnd, customProperties, pageNumber, pageSize);
        return Task.FromResult<PagedList<BrandSearchResult>>(new PagedList<BrandSearchResult>([], query.PageNumber, query.PageSize, 1));
    }
}
