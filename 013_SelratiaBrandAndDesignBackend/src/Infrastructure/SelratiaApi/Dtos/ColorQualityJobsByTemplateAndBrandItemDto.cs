/*
 * Groups the job results for one template and brand item pair. Jobs starts as an empty list, so a
 * group with no results reads as zero jobs rather than null.
 */
namespace Selratia.BrandAndDesign.Backend.Infrastructure.SelratiaApi.Dtos;

public class ColorQualityJobsByTemplateAndBrandItemDto
{
    public Guid ColorQualityTemplateOid { get; set; }
    public Guid BrandItemOid { get; set; }
    public List<ColorQualityJobSearchResultDto> Jobs { get; set; } = new();
}

public class ColorQualityJobSearchResultDto
{
    public Guid Oid {get; set; }
    public string Name {get; set; }
    public string UserModified {get; set; }
    public DateTime? ModificationDate {get; set; }
    public bool? Passed {get; set; }
    public string Status {get; set; }
}
