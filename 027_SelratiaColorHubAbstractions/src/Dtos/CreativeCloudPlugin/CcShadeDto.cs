/*
 * Describes one shade: its ids, name and SKU, RGB and color data, coordinate and tolerance lists,
 * Lab and gloss offsets, and custom properties. The constructor assigns each argument without
 * copying or checking it, so the lists stay shared with the caller. Every property except
 * ModificationDate can be changed later.
 */
namespace Selratia.ColorHub.Abstractions.Dtos.CreativeCloudPlugin;

public class CcShadeDto
{
    /// <summary>
    /// CollectionId and BrandItemId are nullable, so a shade can exist without a collection or
    /// brand item.
    /// </summary>
    public CcShadeDto(Guid sourceId, string name, string sku, string description, Guid colorId, Guid? collectionId, Guid? brandItemId, PosRgbDto rgb, ColorDto color, List<ColorCoordinateDto> coordinates, List<ShadeToleranceDto> tolerances, double offsetL, double offsetA, double offsetB, double offsetGloss, List<CustomPropertyDto> customProperties, DateTime modificationDate)
    {
        SourceId = sourceId;
        Name = name;
        Sku = sku;
        Description = description;
        ColorId = colorId;
        CollectionId = collectionId;
        BrandItemId = brandItemId;
        Rgb = rgb;
        Color = color;
        Coordinates = coordinates;
        Tolerances = tolerances;
        OffsetL = offsetL;
        OffsetA = offsetA;
        OffsetB = offsetB;
        OffsetGloss = offsetGloss;
        CustomProperties = customProperties;
        ModificationDate = modificationDate;
    }

    public Guid SourceId { get; set; }
    
    public string Name { get; set; }
    
    public string Sku { get; set; }
    
    public string Description { get; set; }
    
    public Guid ColorId { get; set; }
    
    public Guid? CollectionId { get; set; }
    
    public Guid? BrandItemId { get; set; }
    
    public PosRgbDto Rgb { get; set; }
    
    public ColorDto Color { get; set; }
    
    public List<ColorCoordinateDto> Coordinates { get; set; }
    
    public List<ShadeToleranceDto> Tolerances { get; set; }
    
    public double OffsetL { get; set; }
    
    public double OffsetA { get; set; }
    
    public double OffsetB { get; set; }
    
    public double OffsetGloss { get; set; }
    
    public List<CustomPropertyDto> CustomProperties { get; set; }
    
    /// <summary>
    /// Get-only, so the value is fixed once the constructor has run.
    /// </summary>
    public DateTime ModificationDate { get; }
}
