/*
 * Models a brand as a tree: each brand owns custom properties, brand items and sub-brands, and
 * each sub-brand is itself a Brand. GetBrandItems walks the whole tree recursively to collect
 * items keyed by source id. GetBrandItemDetails searches by Id only on this brand and its direct
 * sub-brands, and throws when it finds nothing.
 */
using System.ComponentModel.DataAnnotations.Schema;
using Selratia.ColorHub.Exceptions;

namespace Selratia.ColorHub.Domain.BrandItemAggregate;

public class Brand : DomainObjectWithSourceId
{
    public string Name { get; set; }
    public string Sku { get; set; }
    public string Description { get; set; }
    public Guid? ParentBrandId { get; set; }

    /// <summary>
    /// The three lists passed in replace the empty defaults by reference, so the caller and the
    /// brand share the same list objects.
    /// </summary>
    public Brand(Guid sourceId, string name, string sku, string description, List<BrandCustomProperty> customProperties, List<Brand> subBrands, List<BrandItem> brandItems) : this(SequentialGuidCreatorStatic.NewGuid(), sourceId, name, sku, description) 
        => (CustomProperties, SubBrands, BrandItems) = (customProperties, subBrands, brandItems);

    /// <summary>
    /// Each sub-brand may hold its own sub-brands, and GetBrandItems follows them to any depth.
    /// </summary>
    public List<Brand> SubBrands { get; init; } = [];

    public List<BrandItem> BrandItems { get; init; } = [];
    public List<BrandCustomProperty> CustomProperties { get; init; } = [];

    public Brand(Guid id, Guid sourceId, string name, string sku, string description) : base(id, sourceId)
    {
        this.Name = name;
        this.Sku = sku;
        this.Description = description;
    }

    /// <summary>
    /// Fills the caller's dictionary instead of returning a new one. Sub-brands are visited before
    /// this brand's own items, and writes overwrite by SourceId, so the last write wins. For
    /// example, if a sub-brand item and one of this brand's items share source S, the dictionary
    /// ends up holding this brand's item for S.
    /// </summary>
    public void GetBrandItems(Dictionary<Guid, BrandItem> brandItems)
    {
        foreach (var subBrand in SubBrands)
        {
            subBrand.GetBrandItems(brandItems);
        }

        foreach (var brandItem in BrandItems)
        {
            brandItems[brandItem.SourceId] = brandItem;
        }
    }

    /// <summary>
    /// Matches on Id, not SourceId. It checks this brand's items first, then each direct
    /// sub-brand's items in list order, and never searches deeper levels. The subBrandName is null
    /// when the item belongs to this brand itself. BrandItemNotFoundException is thrown when no
    /// item matches.
    /// </summary>
    public (string brandItemName, string brandName, string subBrandName, List<BrandItemCustomProperty> BrandItemCustomProperties) GetBrandItemDetails(Guid brandItemId)
    {
        var brandItem = BrandItems.Where(bi => bi.Id == brandItemId).FirstOrDefault();
        if (brandItem != null)
            return (brandItem.Name, Name, null, brandItem.CustomProperties);

        foreach (var subBrand in SubBrands)
        {
            brandItem = subBrand.BrandItems.Where(bi => bi.Id == brandItemId).FirstOrDefault();
            if (brandItem != null)
            {
                return (brandItem.Name, Name, subBrand.Name, brandItem.CustomProperties);
            }
        }

        throw new BrandItemNotFoundException(brandItemId);
    }
}

/// <summary>
/// A key/value property attached to a brand. BrandId is not set by either constructor and has to be
/// assigned after construction.
/// </summary>
[Table("BrandCustomProperties")]
public class BrandCustomProperty : DomainObject
{
    public string PropertyTypeId { get; set; }
    public string Value { get; set; }
    public Guid BrandId { get; set; }

    public BrandCustomProperty(
        string propertyTypeId, string value) : this(SequentialGuidCreatorStatic.NewGuid(), propertyTypeId, value) { }
    public BrandCustomProperty(
        Guid id,
        string propertyTypeId, string value) : base(id)
    {
        PropertyTypeId = propertyTypeId;
        Value = value;
    }
}
