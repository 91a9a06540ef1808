/*
 * Holds one brand item being pushed, identified by its source id, with its name, SKU, description
 * and custom properties, plus the shades and images that belong to it. BrandPushDto keeps these in
 * per-brand lists.
 */
using Selratia.ColorHub.Abstractions.Dtos;

namespace Selratia.ColorHub.Dtos;

public class BrandItemPushDto
{
    public BrandItemPushDto(Guid sourceId, string name, string sku, string description, List<CustomPropertyDto> customProperties, List<BrandShadePushDto> shades, List<BrandItemImagePushDto> images)
    {
        SourceId = sourceId;
        Name = name;
        Sku = sku;
        Description = description;
        CustomProperties = customProperties;
        Shades = shades;
        Images = images;
    }
    public Guid SourceId { get; set; }
    public string Name { get; set; }
    public string Sku { get; set; }
    public string Description { get; set; }
    public List<CustomPropertyDto> CustomProperties { get; set; }
    public List<BrandShadePushDto> Shades { get; set; }
    public List<BrandItemImagePushDto> Images { get; set; }
}
