/*
 * Carries the criteria for a brand search: text filters, two status codes, creation and
 * modification date ranges, optional custom property filters, and paging. All values are fixed at
 * construction and exposed read-only.
 */
namespace Selratia.Library.Backend.Adapters.Entities.Parameters;

public class BrandSearchParameters
{
    /// <summary>
    /// Each argument is stored exactly as given, with no validation. Null strings are accepted
    /// despite the non-nullable types, and date ranges are not checked for start before end.
    /// </summary>
    public BrandSearchParameters(Guid oid, string name, string id, int? status, int? subBrandStatus,
        string standardName, DateTime? creationDateStart,
        DateTime? creationDateEnd, DateTime? modificationDateStart, DateTime? modificationDateEnd,
        IList<PropertySearchParameter>? customProperties, int pageNumber, int pageSize)
    {
        this.Oid = oid;
        this.Name = name;
        this.Id = id;
        this.Status = status;
        // The subBrandStatus argument is exposed through the property spelled SubBrandSatus.
        this.SubBrandSatus = subBrandStatus;
        this.StandardName = standardName;
        this.CreationDateStart = creationDateStart;
        this.CreationDateEnd = creationDateEnd;
        this.ModificationDateStart = modificationDateStart;
        this.ModificationDateEnd = modificationDateEnd;
        this.CustomProperties = customProperties;
        this.PageNumber = pageNumber;
        this.PageSize = pageSize;
    }

    public Guid Oid { get; }

    public string Name { get; }

    public string Id { get; }

    public int? Status { get; }

    public int? SubBrandSatus { get; }

    public string StandardName { get; }

    public DateTime? CreationDateStart { get; }

    public DateTime? CreationDateEnd { get; }

    public DateTime? ModificationDateStart { get; }

    public DateTime? ModificationDateEnd { get; }

    /// <summary>
    /// Null when no custom property filters were supplied, so readers must check it before
    /// iterating.
    /// </summary>
    public IList<PropertySearchParameter>? CustomProperties { get; }

    /// <summary>
    /// Neither paging value is range-checked, so zero or negative numbers reach whatever consumes
    /// them.
    /// </summary>
    public int PageNumber { get; }

    public int PageSize { get; }
}
