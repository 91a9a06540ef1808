/*
 * Carries two Guid arrays, template Oids and brand item Oids, which stay null until they are
 * assigned.
 */
namespace Selratia.BrandAndDesign.Backend.Infrastructure.SelratiaApi.Dtos;

public class ColorQualityJobsByBrandItemsAndTemplatesRequestDto
{
    public Guid[] ColorQualityTemplateOids { get; set; }
    public Guid[] BrandItemOids { get; set; }

    public ColorQualityJobsByBrandItemsAndTemplatesRequestDto()
    {
    }
}
