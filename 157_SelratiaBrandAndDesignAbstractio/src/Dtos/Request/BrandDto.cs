/*
 * Describes a brand as a tree: each brand holds its own items, custom properties and nested
 * sub-brands of the same type, so a whole hierarchy travels in one object.
 */
using System.Collections.Generic;
using Selratia.BrandAndDesign.Abstractions.Dtos.Request;

namespace Selratia.BrandAndDesign.Abstractions.Dtos.Request;

public class BrandDto
{
    /// <summary>
    /// Assigns every argument as given; the lists are stored by reference, so later changes to the
    /// caller's lists show through here.
    /// </summary>
    public BrandDto(Guid sourceId,
                    string name,
                    string sku,
                    string description,
                    List<BrandItemDto> brandItems,
                    List<BrandDto> subBrands,
                    List<CustomPropertyDto> customProperties)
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
    public List<BrandDto> SubBrands { get; set; }
    public List<BrandItemDto> BrandItems { get; set; }
    public List<CustomPropertyDto> CustomProperties { get; init; }
}
