/*
 * Holds a recipe's spectral data, stored colour coordinates per illuminant/observer, components,
 * properties and preview colour, and converts it into the richer recipe types. Each converter
 * passes this instance's lists straight into the new object's constructor. The copy and the
 * original therefore share Coordinates, Components and Properties, except where a converter builds
 * a one-element coordinate list for a chosen illuminant/observer. Colour values are either looked
 * up in Coordinates or computed from SpectralData through the colorimetry library.
 * RecalculateForIlluminantObserver is the method here that adds to Coordinates.
 */
using System.Linq.Expressions;
using Selratia.ColorHub.Domain.ColorAggregate;
using Selratia.ColorHub.Domain.CanAggregate;
using Selratia.ColorHub.Domain.IngredientAggregate;
using Selratia.ColorHub.Exceptions;
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Attributes.Abstractions;
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Services.Colorimetry;
using Selratia.Compute.Services.Colorimetry.Spectrum;
using Selratia.Compute.Abstractions.Enums;
using IlluminantObserverEnum = Selratia.ColorHub.Domain.ColorAggregate.IlluminantObserverEnum;
using Selratia.ColorHub.Adapters;
using System.Text.Json.Serialization;
namespace Selratia.ColorHub.Domain.RecipeAggregate;

public class PoolRecipe : DomainObjectWithSourceId
{
    public string SourceName { get; set; } = string.Empty;
    public string Sku { get; set; } = string.Empty;
    /// <summary>
    /// Nullable but defaults to 0.0, so a recipe built by the parameterless constructor reads as
    /// zero, not null; HasDifferences compares opacity only when both sides are non-null.
    /// </summary>
    public double? Opacity { get; set; } = 0.0;
    public double[] SpectralData { get; init; } = Array.Empty<double>();
    public Rgb PreviewRgb { get; init; } = new Rgb(0, 0, 0);
    public IList<RecipeColorCoordinate> Coordinates { get; init; } = new List<RecipeColorCoordinate>();
    public IList<RecipeComponent> Components { get; init; } = new List<RecipeComponent>();
    public IList<RecipeProperty> Properties { get; init; } = new List<RecipeProperty>();

    /// <summary>
    /// Leaves this class's properties at their defaults: empty strings, arrays and lists, a black
    /// preview colour, and zero or default enum values.
    /// </summary>
    public PoolRecipe()//EF Core
    {
    }

    /// <summary>
    /// Stores each list argument by reference without copying; every converter below builds its
    /// result around the same collections through this constructor.
    /// </summary>
    public PoolRecipe(Guid id, 
        Guid sourceId,
        string sourceName, 
        int sourceSequence,
        double? opacity,
        double thickness,
        double[] spectralData,
        UnitEnum unit,
        IList<RecipeColorCoordinate> coordinates, 
        IList<RecipeComponent> components,
        IList<RecipeProperty> properties,
        Rgb previewRgb,
        RecipeQualityEnum quality,
        MeasurementGeometryEnum measGeometryType,
        DateTime creationDate,
        DateTime modificationDate,
        string sku,
        double? contrast,
        Guid sampleSourceId,
        HubBandpassCorrectedState? bandpassCorrected) : base(id, sourceId, creationDate, modificationDate)
    {
        Opacity = opacity;
        Thickness = thickness;
        SourceName = sourceName;
        Coordinates = coordinates;
        SpectralData = spectralData;
        Unit = unit;
        PreviewRgb = previewRgb;
        Quality = quality;
        Components = components;
        Properties = properties;
        SourceSequence = sourceSequence;
        MeasGeometryTypeEnum = measGeometryType;
        Sku = sku;
        Contrast = contrast;
        SampleSourceId = sampleSourceId;
        BandpassCorrected = bandpassCorrected;
    }

    /// <summary>
    /// Same as the full constructor but takes a new identifier from SequentialGuidCreatorStatic, so
    /// each call yields a recipe with a fresh Id.
    /// </summary>
    public PoolRecipe(
        Guid sourceId,
        string sourceName,
        int sourceSequence,
        double? opacity,
        double thickness,
        double[] spectralData,
        UnitEnum unit,
        IList<RecipeColorCoordinate> coordinates,
        IList<RecipeComponent> components,
        IList<RecipeProperty> properties,
        Rgb previewRgb,
        RecipeQualityEnum quality,
        MeasurementGeometryEnum measGeometryType,
        DateTime creationDate,
        DateTime modificationDate,
        string sku,
        double? contrast,
        Guid sampleSourceId,
        HubBandpassCorrectedState? hubBandpassCorrected)
        : this(SequentialGuidCreatorStatic.NewGuid(),
            sourceId,
            sourceName,
            sourceSequence,
            opacity,
            thickness,
            spectralData,
            unit,
            coordinates,
            components,
            properties,
            previewRgb,
            quality,
            measGeometryType,
            creationDate,
            modificationDate,
            sku,
            contrast,
            sampleSourceId,
            hubBandpassCorrected)
    {
    }

    public Guid SampleSourceId { get; init; }

    public int SourceSequence { get; set; }
    /// <summary>
    /// Get-only, so only the constructors set it; every converter passes it through, so derived
    /// copies keep the same geometry.
    /// </summary>
    public MeasurementGeometryEnum MeasGeometryTypeEnum { get; }

    public double Thickness { get; set; }

    public UnitEnum Unit { get; init; }

    public RecipeQualityEnum Quality { get; init; }

    public double? Contrast { get; init; }

    public HubBandpassCorrectedState? BandpassCorrected { get; set; } = null;

    /// <summary>
    /// Rescales each component amount in place so the recipe totals the target in grams. The total
    /// is first converted to grams (times 1000 when Unit is Kg; any other unit counts as grams),
    /// and the factor is applied to the stored amounts, which keep their unit. Example: Kg amounts
    /// 0.5 and 1.5 total 2000 g; a 1000 g target gives factor 0.5 and amounts 0.25 and 0.75. A zero
    /// total makes the factor infinite, or NaN when the target is also zero. Copies sharing
    /// Components change too.
    /// </summary>
    public void ScaleRecipeIngredients(double targetTotalAmountInGrams)
    {
        int unitConversion = 1;

        if (Unit == UnitEnum.Kg)
        {
            unitConversion = 1000;
        }
        double originalRecipeTotalAmount = Components.Sum(x => x.Amount * unitConversion);

        double scaleFactor = targetTotalAmountInGrams / originalRecipeTotalAmount;

        foreach (RecipeComponent componet in Components)
        {
            componet.Amount = componet.Amount * scaleFactor;
        }
    }

    /// <summary>
    /// Returns null rather than throwing when the target id is null or Guid.Empty, so callers must
    /// handle a null result; the delta values are stored as given, not computed.
    /// </summary>
    public PoolRecipeWithDelta? ToPoolRecipeWithDelta(Guid? targetColorId, double deltaE, double deltaE2000, double deltaECmc)
    {
        if (targetColorId is null || targetColorId.Value == Guid.Empty) 
        {
            return null;
        }
        
        return new PoolRecipeWithDelta(Id, 
                                SourceId,
                                targetColorId.Value,
                                SourceName,
                                SourceSequence,
                                Opacity,
                                Thickness,
                                SpectralData,
                                Unit,
                                Coordinates,
                                Components,
                                Properties,
                                PreviewRgb,
                                Quality,
                                MeasGeometryTypeEnum,
                                CreationDate,
                                ModificationDate,
                                deltaE,
                                deltaE2000,
                                deltaECmc,
                                Sku,
                                Contrast,
                                SampleSourceId,
                                BandpassCorrected);
    }

    /// <summary>
    /// Keeps all coordinates and shares this recipe's lists with the result.
    /// </summary>
    public PoolRecipeWithIngredients ToPoolRecipeWithIngredients(List<Ingredient> ingredients)
    {
        return new PoolRecipeWithIngredients(Id,
                                SourceId,
                                SourceName,
                                SourceSequence,
                                Opacity,
                                Thickness,
                                SpectralData,
                                Unit,
                                Coordinates,
                                Components,
                                Properties,
                                PreviewRgb,
                                Quality,
                                MeasGeometryTypeEnum,
                                ingredients,
                                CreationDate,
                                ModificationDate,
                                Sku,
                                Contrast,
                                SampleSourceId,
                                BandpassCorrected); 
    }

    /// <summary>
    /// Like the overload above, but the result gets a new list holding only the coordinate for
    /// illObs; a missing coordinate throws NullColorCoordinate, which calling
    /// RecalculateForIlluminantObserver first avoids.
    /// </summary>
    public PoolRecipeWithIngredients ToPoolRecipeWithIngredients(List<Ingredient> ingredients, IlluminantObserverEnum illObs)
    {
        return new PoolRecipeWithIngredients(Id,
                                SourceId,
                                SourceName,
                                SourceSequence,
                                Opacity,
                                Thickness,
                                SpectralData,
                                Unit,
                                new List<RecipeColorCoordinate> { GetColorCoordinateForIlluminantObserver(illObs) },
                                Components,
                                Properties,
                                PreviewRgb,
                                Quality,
                                MeasGeometryTypeEnum,
                                ingredients,
                                CreationDate,
                                ModificationDate,
                                Sku,
                                Contrast,
                                SampleSourceId,
                                BandpassCorrected);
    }

    /// <summary>
    /// Returns the first stored coordinate for illObs, ignoring any later duplicates; unlike the
    /// Try variant it throws NullColorCoordinate, naming the recipe Id, when none matches.
    /// </summary>
    public RecipeColorCoordinate GetColorCoordinateForIlluminantObserver(IlluminantObserverEnum illObs)
    {
        var coordinate = Coordinates
            .FirstOrDefault(c => c.IlluminantObserver == illObs);

        if(coordinate == null)
        {
            throw new NullColorCoordinate($"Recipe with id {Id} does not contain a color coordinate for the Illuminant observer {illObs}");
        }

        return coordinate;
    }

    /// <summary>
    /// If no coordinate for the given illuminant/observer is stored, computes L, a, b, C and h from
    /// SpectralData and the bandpass state and appends a coordinate with a Guid.Empty id. Returns
    /// true only when one was added; an existing coordinate is never recomputed. This path passes
    /// only the raw array, with no geometry or instrument model, unlike
    /// GetCieCoordinatesForIlluminantObserver.
    /// </summary>
    public bool RecalculateForIlluminantObserver(IlluminantObserverEnum defaultIlluminantObserver)
    {
        var needsRecalc = false;

        if (!TryGetColorCoordinateForIlluminantObserver(defaultIlluminantObserver, out _))
        {
            var result = new CieCoordinateCalculator().CalculateFromArray(SpectralData, defaultIlluminantObserver.ToComputeEnum(), BandpassCorrected.ConvertToCompute());

            var coord = new RecipeColorCoordinate(
                        id: Guid.Empty,
                        ciel: result.L,
                        ciea: result.a,
                        cieb: result.b,
                        c: result.C,
                        h: result.h,
                        illuminantObserver: defaultIlluminantObserver
                        );

            // Mutates the list in place, so any copy sharing it sees the new coordinate as well.
            Coordinates.Add(coord);
            needsRecalc = true;
        }

        return needsRecalc;
    }

    /// <summary>
    /// Non-throwing lookup of the first match; coordinate is null when false is returned.
    /// </summary>
    public bool TryGetColorCoordinateForIlluminantObserver(IlluminantObserverEnum illObs, out RecipeColorCoordinate coordinate)
    {
        coordinate = Coordinates
            .FirstOrDefault(c => c.IlluminantObserver == illObs);

        return coordinate != null;
    }

    /// <summary>
    /// Computes coordinates from SpectralData on each call without reading or changing Coordinates.
    /// The spectrum carries a fixed instrument model, this recipe's geometry mapped to the library
    /// enum, and the bandpass state.
    /// </summary>
    public CieCoordinatesDto GetCieCoordinatesForIlluminantObserver(IlluminantObserverEnum illuminantObserverEnum)
    {
        SpectrumDto spectrum = new SpectrumDtoBuilder()
                                        .WithSpectrum(SpectralData)
                                        .MeasuredWithInstrumentModel(SpectrometerModelEnum.Mini2)
                                        .WithMeasurementGeometry(MeasurementGeometryMapper.MapToCompute(MeasGeometryTypeEnum))
                                        .WithBandpassCorrectedState(BandpassCorrected.ConvertToCompute())
                                        .Build();

        return new CieCoordinateCalculator().CalculateFromSpectrum(spectrum, illuminantObserverEnum.ToComputeEnum());
    }
}
