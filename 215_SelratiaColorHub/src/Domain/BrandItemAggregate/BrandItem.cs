/*
 * Models a brand item with custom properties, images and a set of shade ids. Because the shades
 * are held in a HashSet, adding a shade that is already present has no effect. The property class
 * below links back to its item through BrandItemId, which callers set after construction.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Selratia.ColorHub.Domain.BrandItemAggregate;

public class BrandItem : DomainObjectWithSourceId
{
    public string Name { get; set; }
    public string Sku { get; set; }
    public string Description { get; set; }
    public List<BrandItemCustomProperty> CustomProperties { get; init; } = [];
    public HashSet<Guid> ShadeIds { get; set; } = [];
    public List<BrandItemImage> BrandItemImages { get; init; } = [];
    public Guid BrandId { get; set; }

    /// <summary>
    /// Turns the shade id list into a HashSet, which drops duplicates: [a, b, a] becomes {a, b}.
    /// The property and image lists are stored exactly as passed.
    /// </summary>
    public BrandItem(Guid sourceId, string name, string sku, string description, List<BrandItemCustomProperty> customProperties, List<BrandItemImage> brandItemImages, List<Guid> shadeIds) 
        : this(SequentialGuidCreatorStatic.NewGuid(), sourceId, name, sku, description)
        => (CustomProperties, BrandItemImages, ShadeIds) = (customProperties, brandItemImages, shadeIds.ToHashSet());
    public BrandItem(Guid id, Guid sourceId, string name, string sku, string description) : base(id, sourceId)
    {
        this.Name = name;
        this.Sku = sku;
        this.Description = description;
    }

    public void ClearShades()
    {
        ShadeIds.Clear();
    }

    public void AddShadeToBrandItem(Guid shadeId)
    {
        this.ShadeIds.Add(shadeId);
    }

    /// <summary>
    /// UnionWith adds only the ids not already held, so passing ids the item already has leaves the
    /// set unchanged.
    /// </summary>
    public void AddShadesToBrandItem(IEnumerable<Guid> shadeIds)
    {
        this.ShadeIds.UnionWith(shadeIds);
    }
}

[Table("BrandItemCustomProperties")]
public class BrandItemCustomProperty : DomainObject
{
    public string PropertyTypeId { get; set; }
    public string Value { get; set; }
    public Guid BrandItemId { get; set; }

    /// <summary>
    /// Generates a new sequential id and delegates to the id-taking constructor. BrandItemId stays
    /// unset here.
    /// </summary>
    public BrandItemCustomProperty(
        string propertyTypeId, string value) : this(SequentialGuidCreatorStatic.NewGuid(), propertyTypeId, value)
    {
        PropertyTypeId = propertyTypeId;
        Value = value;
    }

    public BrandItemCustomProperty(
        Guid id,
        string propertyTypeId, string value) : base(id)
    {
        PropertyTypeId = propertyTypeId;
        Value = value;
    }
}
