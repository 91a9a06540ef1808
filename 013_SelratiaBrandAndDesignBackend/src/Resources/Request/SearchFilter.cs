namespace Selratia.BrandAndDesign.Backend.Resources.Request;

/// <summary>
/// The criteria of a universal search, built by SearchService from a SearchRequest. A null
/// criterion is not applied; QuickSearch joins the criteria with OR instead of AND.
/// </summary>
public class SearchFilter
{
    public bool QuickSearch { get; set; }
    public string? Name { get; set; }
    public string? Description { get; set; }
    public string? Id { get; set; }
    public double? CieL { get; set; }
    public double? CieA { get; set; }
    public double? CieB { get; set; }
    public double? DeltaE { get; set; }
    public double? DeltaE00 { get; set; }
    public ISet<string>? Discriminators { get; set; }
    public string? StandardName { get; set; }
    public string? StandardId { get; set; }
    public string? Status { get; set; }
    public Guid? FolderOid { get; set; }
    public Guid? BrandItemOid { get; set; }
    public Guid? BrandOid { get; set; }
    public Guid? GroupOid { get; set; }
    public DateTime? CreationDateAfter { get; set; }
    public DateTime? CreationDateBefore { get; set; }
    public DateTime? ModificationDateAfter { get; set; }
    public DateTime? ModificationDateBefore { get; set; }
    public Dictionary<string, string>? CustomProperties { get; set; }
    public Dictionary<string, string>? OrderBy { get; set; }
}
