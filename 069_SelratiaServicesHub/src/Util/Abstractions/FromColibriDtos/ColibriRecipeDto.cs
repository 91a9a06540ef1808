/*
 * Immutable holder for one recipe: source identity and sequence, opacity, thickness, spectral data
 * and unit. It also holds calculated and target coordinates, components, properties, RGB, quality,
 * geometry, SKU, contrast, the linked standard sample and bandpass state. Every value is passed by
 * position and stored in a get-only property. Lists and arrays are kept by reference.
 */
using Selratia.ColorHub.Abstractions.Enums;
using System;
using System.Collections.Generic;
// ReSharper disable UnusedAutoPropertyAccessor.Global
// ReSharper disable MemberCanBePrivate.Global

namespace Selratia.Services.Hub.Util.Abstractions.FromColibriDtos
{
  public class ColibriRecipeDto
  {
    public ColibriRecipeDto(
      Guid sourceId,
      string sourceName,
      int sourceSequence,
      double? opacity,
      double thickness,
      double[] spectralData,
      UnitDtoEnum unit,
      IList<ColibriColorCoordinateDto> colorCoordinates,
      IList<ColibriColorCoordinateDto> targetColorCoordinates,
      IList<ColibriRecipeComponentDto> components,
      IList<ColibriPropertyDto> properties,
      ColibriRgbDto rgb,
      RecipeQualityDtoEnum recipeQuality,
      MeasurementGeometryDtoEnum measurementGeometry,
      string sku,
      double? contrast,
      Guid sampleSourceId,
      Guid standardSampleId,
      string standardSampleName, 
      HubBandpassCorrectedDtoState bandpassCorrected)
    {
      SourceId = sourceId;
      SourceName = sourceName;
      SourceSequence = sourceSequence;
      // Opacity and Contrast may be null when no value exists; Helper.GetOpacity returns null when
      // a spectrum has no overblack partner.
      Opacity = opacity;
      Thickness = thickness;
      SpectralData = spectralData;
      Unit = unit;
      ColorCoordinates = colorCoordinates;
      TargetColorCoordinates = targetColorCoordinates;
      Components = components;
      Properties = properties;
      Rgb = rgb;
      RecipeQuality = recipeQuality;
      MeasurementGeometry = measurementGeometry;
      Sku = sku;
      Contrast = contrast;
      SampleSourceId = sampleSourceId;
      StandardSampleId = standardSampleId;
      StandardSampleName = standardSampleName;
      BandpassCorrected = bandpassCorrected;
    }

    public Guid SourceId { get; }
    public Guid SampleSourceId { get; }
    public string SourceName { get; }
    public int SourceSequence { get; }
    public double? Opacity { get; }
    public double Thickness { get; }
    /// <summary>
    /// A single flat array, unlike the jagged Spectra of ColibriColorDto.
    /// </summary>
    public double[] SpectralData { get; }
    public UnitDtoEnum Unit { get; }

    /// <summary>
    /// Calculated colors from the recipe
    /// </summary>
    public IList<ColibriColorCoordinateDto> ColorCoordinates { get; }
    /// <summary>
    /// Holds the target coordinates, kept separate from the calculated ColorCoordinates above so
    /// the two can be compared.
    /// </summary>
    public IList<ColibriColorCoordinateDto> TargetColorCoordinates { get; }

    public IList<ColibriRecipeComponentDto> Components { get; }
    public IList<ColibriPropertyDto> Properties { get; }

    public ColibriRgbDto Rgb { get; }
    public RecipeQualityDtoEnum RecipeQuality { get; }
    public MeasurementGeometryDtoEnum MeasurementGeometry { get; }
    public string Sku { get; }
    public double? Contrast { get; }
    /// <summary>
    /// StandardSampleId and StandardSampleName tie the recipe to a standard sample;
    /// ColibriRecipeImportResultDto also keeps a recipe-to-standard-sample map.
    /// </summary>
    public Guid StandardSampleId { get; }
    public string StandardSampleName { get; }
    public HubBandpassCorrectedDtoState BandpassCorrected { get; }
  }
}
