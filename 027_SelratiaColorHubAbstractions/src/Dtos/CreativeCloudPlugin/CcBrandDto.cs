/*
 * Describes one brand in the plugin payload, with its custom properties, its brand items and a
 * SubBrands list of the same type. Brands can therefore nest into a tree of any depth.
 */
namespace Selratia.ColorHub.Abstractions.Dtos.CreativeCloudPlugin;

public class CcBrandDto(
    string name,
    string sku,
    string description,
    List<CcBrandCustomPropertyDto> customProperties,
    List<CcBrandDto> subBrands,
    List<CcBrandItemDto> brandItems)
{
    public string Sku { get; set; } = sku;

    public string Name { get; set; } = name;
    
    public string Description { get; set; } = description;
    
    public List<CcBrandCustomPropertyDto> CustomProperties { get; set; } = customProperties;
    
    public List<CcBrandDto> SubBrands { get; set; } = subBrands;
    
    public List<CcBrandItemDto> BrandItems { get; set; } = brandItems;
}
