/*
 * Mutable set of search criteria: which entity kinds to search, text, colour and date filters,
 * custom properties, paging, a quick-search flag and ordering. The empty primary constructor lets
 * an instance start with defaults and be filled property by property. The full constructor chains
 * to it and assigns every property at once.
 */
namespace Selratia.BrandAndDesign.Backend.Domain.Search;

public class SearchRequest()
{
    /// <summary>
    /// Positional callers must follow this parameter order, which differs from the property order:
    /// the four date bounds come before searchCustomProperties.
    /// </summary>
    public SearchRequest(bool searchBrand, bool searchSubBrand, bool searchBrandItem, string name, string id,
        double? cieL, double? cieA, double? cieB, double? deltaE, double? deltaE00, string status, Guid? folderOid,
        string standardName,
        string standardId, string description, Guid? brandItemOid, Guid? brandOid, Guid? groupOid, DateTime? modificationDateAfter, DateTime? modificationDateBefore, DateTime? creationDateAfter, DateTime? creationDateBefore, Dictionary<string, string> searchCustomProperties, int? pageSize, int? pageNumber, bool quickSearch, Dictionary<string, string> orderBy) : this()
    {
        SearchBrand = searchBrand;
        SearchSubBrand = searchSubBrand;
        SearchBrandItem = searchBrandItem;
        Name = name;
        Id = id;
        CieL = cieL;
        CieA = cieA;
        CieB = cieB;
        DeltaE = deltaE;
        DeltaE00 = deltaE00;
        Status = status;
        FolderOid = folderOid;
        StandardName = standardName;
        StandardId = standardId;
        Description = description;
        BrandItemOid = brandItemOid;
        BrandOid = brandOid;
        GroupOid = groupOid;
        SearchCustomProperties = searchCustomProperties;
        PageSize = pageSize;
        PageNumber = pageNumber;
        QuickSearch = quickSearch;
        ModificationDateAfter = modificationDateAfter;
        ModificationDateBefore = modificationDateBefore;
        CreationDateAfter = creationDateAfter;
        CreationDateBefore = creationDateBefore;
        OrderBy = orderBy;
    }

    /// <summary>
    /// The three search flags and QuickSearch default to false when the empty constructor is used.
    /// </summary>
    public bool SearchBrand { get; set; }
    public bool SearchSubBrand { get; set; }
    public bool SearchBrandItem { get; set; }
    public string? Name { get; set; }
    public string? Id { get; set; }
    /// <summary>
    /// Nullable criteria stay null unless set, and the class itself validates none of them, such as
    /// the order of date bounds or the page size.
    /// </summary>
    public double? CieL { get; set; }
    public double? CieA { get; set; }
    public double? CieB { get; set; }
    public double? DeltaE { get; set; }
    public double? DeltaE00 { get; set; }
    public string? Status { get; set; }
    public Guid? FolderOid { get; set; }
    public string? StandardName { get; set; }
    public string? StandardId { get; set; }
    public string? Description { get; set; }
    public Guid? BrandItemOid { get; set; }
    public Guid? BrandOid { get; set; }
    public Guid? GroupOid { get; set; }
    public DateTime? ModificationDateAfter { get; set; }
    public DateTime? ModificationDateBefore { get; set; }
    public DateTime? CreationDateAfter { get; set; }
    public DateTime? CreationDateBefore { get; set; }
    /// <summary>
    /// Both dictionaries are stored as given and are null unless provided.
    /// </summary>
    public Dictionary<string, string> SearchCustomProperties { get; set; }
    public int? PageSize { get; set; }
    public int? PageNumber { get; set; }
    public bool QuickSearch { get; set; }
    public Dictionary<string, string> OrderBy { get; set; }
}
