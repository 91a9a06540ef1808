/*
 * Carries the filters for a substrate search: text filters, status, folder identifier, date
 * ranges, custom property filters, paging, sorting and two spectrum flags. Every argument is
 * stored exactly as passed, in read-only properties.
 */
namespace Selratia.Library.Backend.Adapters.Entities.Parameters;

public class SubstrateSearchParameters
{
    /// <summary>
    /// The paging arguments come in the order pageSize then pageNumber, the reverse of the other
    /// search parameter types. A positional caller copying their pattern would swap the two values
    /// without any compile error.
    /// </summary>
    public SubstrateSearchParameters(string name, string id,
           int? status, Guid? folderOid, DateTime? creationDateStart, DateTime? creationDateEnd,
           DateTime? modificationDateStart, DateTime? modificationDateEnd, IList<PropertySearchParameter>? customProperties,
           int pageSize, int pageNumber, string? sortingKey, bool? sortDescending, bool onlyWithSpectrum, bool includeSpectra)
    {
        this.Name = name;
        this.Id = id;
        this.Status = status;
        this.FolderOid = folderOid;
        this.CreationDateStart = creationDateStart;
        this.CreationDateEnd = creationDateEnd;
        this.ModificationDateStart = modificationDateStart;
        this.ModificationDateEnd = modificationDateEnd;
        this.CustomProperties = customProperties;
        this.PageSize = pageSize;
        this.PageNumber = pageNumber;
        // Unlike StandardSearchParameters, the sort key is not normalised. "Creation Date" keeps
        // its space, and a null key stays null.
        this.SortingKey = sortingKey;
        this.SortDescending = sortDescending;
        this.OnlyWithSpectrum = onlyWithSpectrum;
        this.IncludeSpectra = includeSpectra;
    }

    public string Name { get; }
    public string Id { get; }
    public int? Status { get; }
    public Guid? FolderOid { get; }
    public DateTime? CreationDateStart { get; }
    public DateTime? CreationDateEnd { get; }
    public DateTime? ModificationDateStart { get; }
    public DateTime? ModificationDateEnd { get; }
    public IList<PropertySearchParameter>? CustomProperties { get; }
    public int PageSize { get; }
    public int PageNumber { get; }
    public string? SortingKey { get; }
    public bool? SortDescending { get; }
    public bool OnlyWithSpectrum { get; }
    public bool IncludeSpectra { get; }
}
