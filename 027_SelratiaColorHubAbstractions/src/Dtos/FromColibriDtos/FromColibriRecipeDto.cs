/*
 * Carries one recipe for import: source identity and sequence, opacity, thickness, unit, spectral
 * data, measured and target coordinate sets, components, properties, RGB, quality, geometry, SKU,
 * contrast and bandpass state. Every property is get-only, so nothing can be reassigned after
 * construction. The lists and the array it holds can still be changed in place.
 */
using Selratia.ColorHub.Abstractions.Enums;

namespace Selratia.ColorHub.Abstractions.Dtos.FromColibriDtos;

public class FromColibriRecipeDto(
    Guid sourceId,
    string sourceName,
    int sourceSequence,
    double? opacity,
    double thickness,
    double[] spectralData,
    UnitDtoEnum unit,
    IList<FromColibriColorCoordinateDto> colorCoordinates,
    IList<FromColibriColorCoordinateDto> targetColorCoordinates,
    IList<FromColibriRecipeComponentDto> components,
    IList<FromColibriRecipePropertyDto> properties,
    FromColibriRgbDto rgb,
    RecipeQualityDtoEnum recipeQuality,
    MeasurementGeometryDtoEnum measurementGeometry,
    string sku,
    double? contrast,
    Guid sampleSourceId,
    HubBandpassCorrectedDtoState? bandpassCorrected)
{
    public Guid SourceId { get; } = sourceId;
    /// <summary>
    /// SampleSourceId is listed here next to SourceId, but it is the second-to-last constructor
    /// parameter, so positional callers must follow the constructor order.
    /// </summary>
    public Guid SampleSourceId { get; } = sampleSourceId;
    public string SourceName { get; } = sourceName;
    public int SourceSequence { get; } = sourceSequence;
    /// <summary>
    /// Opacity and Contrast are nullable, unlike Thickness, so a recipe may arrive without them.
    /// </summary>
    public double? Opacity { get; } = opacity;
    public double Thickness { get; } = thickness;
    public double[] SpectralData { get; } = spectralData;
    public UnitDtoEnum Unit { get; } = unit;
    public IList<FromColibriColorCoordinateDto> ColorCoordinates { get; } = colorCoordinates;
    public IList<FromColibriColorCoordinateDto> TargetColorCoordinates { get; } = targetColorCoordinates;
    public IList<FromColibriRecipeComponentDto> Components { get; } = components;
    public IList<FromColibriRecipePropertyDto> Properties { get; } = properties;
    public FromColibriRgbDto Rgb { get; } = rgb;
    public RecipeQualityDtoEnum RecipeQuality { get; } = recipeQuality;
    public MeasurementGeometryDtoEnum MeasurementGeometry { get; } = measurementGeometry;
    public string Sku { get; } = sku;
    public double? Contrast { get; } = contrast;
    public HubBandpassCorrectedDtoState? BandpassCorrected { get; } = bandpassCorrected;
}
