/*
 * Describes one brand item by name, SKU and description, with the shades it holds and its own
 * custom properties, shaped like a brand's properties.
 */
namespace Selratia.ColorHub.Abstractions.Dtos.CreativeCloudPlugin;

public class CcBrandItemDto(
    string name,
    string sku,
    string description,
    List<CcShadeDto> shades,
    List<CcBrandCustomPropertyDto> customProperties)
{
    public string Name { get; set; } = name;
    public string Sku { get; set; } = sku;
    public string Description { get; set; } = description;
    public List<CcShadeDto> Shades { get; set; } = shades;

    public List<CcBrandCustomPropertyDto> CustomProperties { get; set; } = customProperties;
}
