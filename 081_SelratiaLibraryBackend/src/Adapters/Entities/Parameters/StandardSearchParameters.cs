/*
 * Carries the filters for a standard search: text filters, status, folder and substrate
 * identifiers, an optional CIELAB box, date ranges, custom property filters, paging and sorting,
 * plus two spectrum flags. It is the only search parameter type here that alters an input before
 * storing it. The sort key passes through MapKey so that spaced display names become the internal
 * key form. Every other value is kept as given.
 */
namespace Selratia.Library.Backend.Adapters.Entities.Parameters;

public class StandardSearchParameters
{
    public StandardSearchParameters(string? name, string? id, int? status, Guid? folderOid, Guid? substrateOid,
           CieLabBoundingBox? labBoundaries, DateTime? creationDateStart, DateTime? creationDateEnd,
           DateTime? modificationDateStart, DateTime? modificationDateEnd, IList<PropertySearchParameter>? customProperties,
           int pageNumber, int pageSize, string? sortingKey, bool? sortDescending,bool onlyWithSpectrum, bool includeSpectra)
    {
        this.Name = name;
        this.Id = id;
        this.Status = status;
        this.FolderOid = folderOid;
        this.SubstrateOid = substrateOid;
        this.LabBoundaries = labBoundaries;
        this.CreationDateStart = creationDateStart;
        this.CreationDateEnd = creationDateEnd;
        this.ModificationDateStart = modificationDateStart;
        this.ModificationDateEnd = modificationDateEnd;
        this.CustomProperties = customProperties;
        this.PageNumber = pageNumber;
        this.PageSize = pageSize;
        // Normalising here means SortingKey is never null, so readers can compare it without a
        // null check.
        this.SortingKey = MapKey(sortingKey);
        this.SortDescending = sortDescending;
        this.OnlyWithSpectrum = onlyWithSpectrum;
        this.IncludeSpectra = includeSpectra;
    }

    public string? Name { get; }
    public string? Id { get; }
    public int? Status { get; }
    public Guid? FolderOid { get; }
    public Guid? SubstrateOid { get; }
    public CieLabBoundingBox? LabBoundaries { get; }
    public DateTime? CreationDateStart { get; }
    public DateTime? CreationDateEnd { get; }
    public DateTime? ModificationDateStart { get; }
    public DateTime? ModificationDateEnd { get; }
    public IList<PropertySearchParameter>? CustomProperties { get; }
    public int PageNumber { get; }
    public int PageSize { get; }
    public string SortingKey { get; } 
    public bool? SortDescending { get; }
    /// <summary>
    /// Both spectrum flags are required plain bools, so a caller must always choose a value rather
    /// than leave them unset.
    /// </summary>
    public bool OnlyWithSpectrum { get; }
    public bool IncludeSpectra { get; }

    /// <summary>
    /// Matching is an exact, case-sensitive string comparison. "Creation Date" becomes
    /// "CreationDate" and "Modification Date" becomes "ModificationDate". The already-compact keys
    /// map to themselves, so "name" or "creationdate" in other casing pass through unchanged.
    /// </summary>
    private string MapKey(string? key)
    {
        switch (key)
        {
            case "Name":
                return "Name";
            case "CreationDate":
                return "CreationDate";
            case "Creation Date":
                return "CreationDate";
            case "ModificationDate":
                return "ModificationDate";
            case "Modification Date":
                return "ModificationDate";
            case "Status":
                return "Status";
            default:
                // Any unknown key is returned as is, so validating it is left to the consumer. A
                // null key becomes the empty string, which satisfies the non-nullable SortingKey
                // property.
                return key ?? string.Empty;
        }
    }
}
