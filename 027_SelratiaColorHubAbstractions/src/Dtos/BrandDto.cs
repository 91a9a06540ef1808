/*
 * Holds one brand as a tree: each BrandDto carries its own child brands, its items as BrandItemDto
 * entries, and custom properties.
 */
namespace Selratia.ColorHub.Abstractions.Dtos;

public class BrandDto
{
    public BrandDto(Guid id, Guid sourceId, string name, List<BrandDto> subBrands, List<BrandItemDto> brandItems, List<CustomPropertyDto> customProperties)
    {
        Id = id;
        SourceId = sourceId;
        Name = name;
        SubBrands = subBrands;
        BrandItems = brandItems;
        CustomProperties = customProperties;
    }

    public Guid Id { get; set; }
    public Guid SourceId { get; set; }
    public string Name { get; set; }
    /// <summary>
    /// A child brand may hold further sub-brands, so the tree can nest to any depth.
    /// </summary>
    public List<BrandDto> SubBrands { get; set; }
    public List<BrandItemDto> BrandItems { get; set; }
    /// <summary>
    /// CustomProperties can be set only at construction or in an object initializer, unlike the
    /// other properties.
    /// </summary>
    public List<CustomPropertyDto> CustomProperties { get; init; }
}
