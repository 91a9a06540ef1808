/*
 * Read-only snapshot of a pool recipe joined with its ingredients, colour differences and an
 * update flag. It holds source details, opacity and thickness, spectral data, coordinates,
 * components, properties, preview RGB, quality, geometry, ingredients, three delta E values,
 * dates, SKU, contrast and the sample's source id. Everything is set once in the constructor. The
 * lists and the array are stored as the references passed in, so copies of this struct share them,
 * and a caller that changes a list later changes what this struct shows.
 */
using System;
using System.Collections.Generic;
using Selratia.ColorHub.Abstractions.Dtos;
using Selratia.ColorHub.Domain.ColorAggregate;
using Selratia.ColorHub.Domain.IngredientAggregate;
using Selratia.ColorHub.Domain.RecipeAggregate;

namespace Selratia.ColorHub.Dtos;

public readonly struct PoolRecipeWithIngredientsAndDeltaNeedsUpdateDto
{
    /// <summary>
    /// Takes twenty-three positional parameters, several of them adjacent and of the same type
    /// (deltaE, deltaE2000, deltaECmc; creationDate, modificationDate), so a swapped argument
    /// compiles without error.
    /// </summary>
    public PoolRecipeWithIngredientsAndDeltaNeedsUpdateDto(Guid id, Guid sourceId, string sourceName, int sourceSequence, double? opacity, double thickness, double[] spectalData, List<RecipeColorCoordinate> coordinates, List<RecipeComponent> components, List<RecipeProperty> properties, PosRgbDto previewRgb, RecipeQualityEnum quality, MeasurementGeometryEnum measurementGeometryEnum, List<Ingredient> ingredients, double deltaE, double deltaE2000, double deltaECmc, bool needsUpdate, DateTime creationDate, DateTime modificationDate, string sku, double? contrast, Guid sampleSourceId)
    {
        Id = id;
        SourceId = sourceId;
        SourceName = sourceName;
        SourceSequence = sourceSequence;
        Opacity = opacity;
        Thickness = thickness;
        SpectalData = spectalData;
        Coordinates = coordinates;
        Components = components;
        Properties = properties;
        PreviewRgb = previewRgb;
        Quality = quality;
        MeasurementGeometryEnum = measurementGeometryEnum;
        Ingredients = ingredients;
        DeltaE = deltaE;
        DeltaE2000 = deltaE2000;
        DeltaECmc = deltaECmc;
        NeedsUpdate = needsUpdate;
        CreationDate = creationDate;
        ModificationDate = modificationDate;
        Sku = sku;
        Contrast = contrast;
        SampleSourceId = sampleSourceId;
    }

    public Guid Id { get; }
    public Guid SourceId { get; }
    public string SourceName { get; }
    public int SourceSequence { get; }
    public double? Opacity { get; }
    public double Thickness { get; }
    /// <summary>
    /// A single flat array, unlike the array of arrays in ColorDto.SpectralData.
    /// </summary>
    public double[] SpectalData { get; }
    public List<RecipeColorCoordinate> Coordinates { get; }
    public List<RecipeComponent> Components { get; }
    public List<RecipeProperty> Properties { get; }
    public PosRgbDto PreviewRgb { get; }
    public RecipeQualityEnum Quality { get; }
    public MeasurementGeometryEnum MeasurementGeometryEnum { get; }
    public List<Ingredient> Ingredients { get; }
    public double DeltaE { get; }
    public double DeltaE2000 { get; }
    public double DeltaECmc { get; }
    public bool NeedsUpdate { get; }
    public DateTime CreationDate { get; }
    public DateTime ModificationDate { get; }
    public string Sku { get; }
    public double? Contrast { get; }
    public Guid SampleSourceId { get; }
}
