/*
 * Extends PosRecipeDto with the production context of a recipe: the product, collection name,
 * shade and its color, color coordinates, a DeltaE value, thickness, spectrum and creation date.
 */
namespace Selratia.ColorHub.Abstractions.Dtos;

/// <summary>
/// Nine parameters are forwarded to the PosRecipeDto constructor, which stores Sku, components,
/// source name, contrast, opacity, recipe id, sequence number, properties and source id. The other
/// nine become settable properties here.
/// </summary>
public class PosProductionRecipeDto(
    string sku,
    PosRecipeComponentDto[] recipeComponents,
    string sourceName,
    double? contrast,
    double? opacity,
    Guid recipeId,
    int sequenceNumber,
    PosRecipePropertyDto[] properties,
    PosProductDto product,
    string collectionName,
    PosShadeDto shade,
    ColorCoordinateDto colorCoordinates,
    double thickness,
    double deltaE,
    double[] spectralData,
    DateTime creationDate,
    ColorDto shadeColor,
    Guid sourceId)
    : PosRecipeDto(sku, recipeComponents, sourceName, contrast, opacity, recipeId, sequenceNumber, properties, sourceId)
{
    public PosProductDto Product { get; set; } = product;

    public string CollectionName { get; set; } = collectionName;

    public PosShadeDto Shade { get; set; } = shade;

    public ColorDto ShadeColor { get; set; } = shadeColor;

    public ColorCoordinateDto ColorCoordinates { get; set; } = colorCoordinates;

    public double DeltaE { get; set; } = deltaE;

    public double Thickness { get; set; } = thickness;

    public double[] SpectralData { get; set; } = spectralData;

    public DateTime CreationDate { get; set; } = creationDate;
}
