/*
 * Carries one item of a brand: its ids, name, SKU, description and custom properties. Each value
 * is taken unchanged from the only constructor, so every one of them must be supplied.
 */
namespace Selratia.ColorHub.Abstractions.Dtos;

public class BrandItemDto
{
    public BrandItemDto(Guid id, Guid sourceId, string name, string sku, string description, List<CustomPropertyDto> customProperties)
    {
        Id = id;
        SourceId = sourceId;
        Name = name;
        Sku = sku;
        Description = description;
        CustomProperties = customProperties;
    }

    public Guid Id { get; set; }
    public Guid SourceId { get; set; }
    public string Name { get; set; }
    public string Sku { get; set; }
    public string Description { get; set; }
    /// <summary>
    /// Custom properties of the item, as set by the constructor.
    /// </summary>
    public List<CustomPropertyDto> CustomProperties { get; set; }
}
