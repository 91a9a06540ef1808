/*
 * Asks for jobs using two optional arrays, one of template ids and one of brand item ids.
 */
namespace Selratia.Library.Backend.Abstractions.Dto;

public class ColorQualityJobsByBrandItemsAndTemplatesRequestDto
{
    public Guid[]? ColorQualityTemplateOids { get; set; }
    public Guid[]? BrandItemOids { get; set; }
}
