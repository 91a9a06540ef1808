/*
 * Flattens one color quality job for search results: business and object ids, optional brand,
 * sub-brand and user group links, SKU, target name and id, nullable CIE L, a, b coordinates, two
 * delta E values, audit fields, a pass flag and a status string.
 */
namespace Selratia.Library.Backend.Abstractions.Dto;

public class ColorQualityJobSearchResultDto
{
    public string? Name { get; set; }
    public string? BusinessId { get; set; }
    public Guid Oid { get; set; }
    public Guid? BrandOid { get; set; }
    public Guid? SubBrandOid { get; set; }
    public string? Sku { get; set; }
    public string? TargetName { get; set; }
    public string? TargetId { get; set; }
    public Guid? UserGroupOid { get; set; }
    public double? CieL { get; set; }
    public double? CieA { get; set; }
    public double? CieB { get; set; }
    public double? DeltaE { get; set; }
    public double? DeltaE00 { get; set; }
    public DateTime? CreationDate { get; set; }
    public DateTime? ModificationDate { get; set; }
    public bool? Passed { get; set; }
    public string? Status { get; set; }
    public string? UserModified { get; set; }
}
