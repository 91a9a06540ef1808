/*
 * Holds a read-only snapshot of one recipe with everything needed to show it. This covers its
 * source and sample-source ids, SKU, source sequence, nullable opacity and contrast, thickness,
 * spectrum, unit, quality, geometry type and preview color. It also holds three timestamps, color
 * coordinates, components, properties and the ingredient records.
 */
using Selratia.ColorHub.Abstractions.Enums;

namespace Selratia.ColorHub.Abstractions.Dtos;

/// <summary>
/// Every parameter lands in a get-only property, so the properties cannot be reassigned. The lists
/// are the caller's own List objects, though, and their contents can still change through either
/// reference.
/// </summary>
public class PoolRecipeWithIngredientsDto(
    Guid id,
    Guid sourceId,
    Guid sampleSourceId,
    string sourceName,
    string sku,
    int sourceSequence,
    double? opacity,
    double? contrast,
    double thickness,
    double[] spectralData,
    string unit,
    string quality,
    string measGeometryType,
    PosRgbDto previewRgb,
    DateTime creationDate,
    DateTime modificationDate,
    DateTime insertionDate,
    List<ColorCoordinateDto> coordinates,
    List<PosRecipeComponentDto> components,
    List<PosRecipePropertyDto> properties,
    List<PosIngredientDto> ingredients)
{
    public Guid Id { get; } = id;
    public Guid SourceId { get; } = sourceId;
    public Guid SampleSourceId { get; } = sampleSourceId;
    public string SourceName { get; } = sourceName;
    public string Sku { get; } = sku;
    public int SourceSequence { get; } = sourceSequence;
    /// <summary>
    /// Opacity and Contrast may be null to mark that there is no value; Thickness is a plain double
    /// and has no such state.
    /// </summary>
    public double? Opacity { get; } = opacity;
    public double? Contrast { get; } = contrast;
    public double Thickness { get; } = thickness;
    public double[] SpectralData { get; } = spectralData;
    public string Unit { get; } = unit;
    public string Quality { get; } = quality;
    public string MeasGeometryType { get; } = measGeometryType;
    public PosRgbDto PreviewRgb { get; } = previewRgb;
    public DateTime CreationDate { get; } = creationDate;
    public DateTime ModificationDate { get; } = modificationDate;
    public DateTime InsertionDate { get; } = insertionDate;
    public List<ColorCoordinateDto> Coordinates { get; } = coordinates;
    public List<PosRecipeComponentDto> Components { get; } = components;
    public List<PosRecipePropertyDto> Properties { get; } = properties;
    /// <summary>
    /// Ingredients is a separate list from Components; a component's IngredientId can be matched
    /// against PosIngredientDto.Id to pair them.
    /// </summary>
    public List<PosIngredientDto> Ingredients { get; } = ingredients;
}
