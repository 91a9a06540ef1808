/*
 * Models a brand being pushed as a tree, whose sub-brands are again BrandPushDto and each carry
 * their own items. GetPushedBrandItems flattens the items of the whole tree.
 */
using Selratia.ColorHub.Abstractions.Dtos;

namespace Selratia.ColorHub.Dtos;

public class BrandPushDto
{
    public BrandPushDto(Guid sourceId, string name, string sku, string description, List<BrandPushDto> subBrands, List<BrandItemPushDto> brandItems, List<CustomPropertyDto> customProperties)
    {
        SourceId = sourceId;
        Name = name;
        Sku = sku;
        Description = description;
        SubBrands = subBrands;
        BrandItems = brandItems;
        CustomProperties = customProperties;
    }
    public Guid SourceId { get; set; }
    public string Name { get; set; }
    public string Sku { get; set; }
    public string Description { get; set; }
    public List<BrandPushDto> SubBrands { get; set; }
    public List<BrandItemPushDto> BrandItems { get; set; }
    public List<CustomPropertyDto> CustomProperties { get; init; }

    /// <summary>
    /// Appends to the caller's list, sub-brands first: a brand with item A and a sub-brand holding
    /// B yields B, A. Neither SubBrands nor BrandItems may be null.
    /// </summary>
    public void GetPushedBrandItems(List<BrandItemPushDto> brandItemsPush)
    {
        foreach (var b in SubBrands)
        {
            b.GetPushedBrandItems(brandItemsPush);
        }
        brandItemsPush.AddRange(BrandItems);
    }
}
