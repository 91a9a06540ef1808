/*
 * Groups job search results under one template and brand item pair.
 */
namespace Selratia.Library.Backend.Abstractions.Dto;

public class ColorQualityJobsByTemplateAndBrandItemDto
{
    public Guid ColorQualityTemplateOid { get; set; }
    public Guid BrandItemOid { get; set; }

    /// <summary>
    /// Starts as an empty list, so readers need no null check.
    /// </summary>
    public List<ColorQualityJobSearchResultDto> Jobs { get; set; } = [];
}
