/*
 * Describes a shade read-only. It holds the name, SKU, preview RGB and description, custom
 * properties, and its color both by id and as a ColorDto. It also holds optional collection and
 * brand item links, tolerances and four offsets.
 */
namespace Selratia.ColorHub.Abstractions.Dtos;

public class PosShadeDto(
    Guid id,
    string name,
    PosRgbDto rgb,
    string sku,
    Guid colorId,
    DateTime modificationDate,
    string description,
    List<CustomPropertyDto> properties,
    Guid? collectionId,
    Guid? brandItemId,
    ColorDto color,
    Guid sourceId,
    List<ShadeToleranceDto> tolerances,
    double offsetL, double offsetA, double offsetB, double offsetGloss)
{
    public Guid Id { get; } = id;
    public string Name { get; } = name;
    public PosRgbDto Rgb { get; } = rgb;
    public string Sku { get; } = sku;
    /// <summary>
    /// ColorId and Color.Id are passed separately, and the constructor does not compare them.
    /// </summary>
    public Guid ColorId { get; } = colorId;
    public DateTime ModificationDate { get; } = modificationDate;
    public string Description { get; } = description;
    public List<CustomPropertyDto> Properties { get; } = properties;
    /// <summary>
    /// Both links are nullable, so a shade can belong to no collection and to no brand item.
    /// </summary>
    public Guid? CollectionId { get; } = collectionId;
    public Guid? BrandItemId { get; } = brandItemId;
    public Guid SourceId { get; } = sourceId;
    public ColorDto Color { get; } = color;

    public double OffsetL { get; } = offsetL;
    public double OffsetA { get; } = offsetA;
    public double OffsetB { get; } = offsetB;
    public double OffsetGloss { get; } = offsetGloss;

    public List<ShadeToleranceDto> Tolerances { get; } = tolerances;
}
