/*
 * Flat result row for one colour-quality job. It holds the job's names and business id, its pass
 * flag and status text, and links to brand, sub-brand, SKU, target and user group. It also carries
 * measured CIE L*a*b* values, two colour differences and audit fields.
 */
namespace Selratia.Library.Backend.Adapters.Entities.Results;

public class ColorQualityJobSearchResult
{
    public Guid Oid { get; set; }
    public string? Name { get; set; } = null;
    public string? BusinessId { get; set; } = null;
    /// <summary>
    /// Three-state flag: null when no pass or fail value is set.
    /// </summary>
    public bool? Passed { get; set; }
    public string? Status { get; set; } = null;
    public Guid? BrandOid { get; set; }
    public Guid? SubBrandOid { get; set; }
    public string? Sku { get; set; } = null;
    public string? TargetName { get; set; }
    public string? TargetId { get; set; }
    public Guid? UserGroupOid { get; set; }
    public double? CieL {  get; set; } = null;
    public double? CieA {  get; set; } = null;
    public double? CieB {  get; set; } = null;
    public double? DeltaE { get; set; } = null;
    public double? DeltaE00 { get; set; } = null;
    public DateTime? CreationDate { get; set; }
    public DateTime? ModificationDate { get; set; }
    public string? UserModified { get; set; }
}
