/*
 * Adds colour-difference results against one target colour to a recipe, plus a further layer
 * carrying product data. A PoolRecipeWithDelta is built either field by field or through the copy
 * constructor, which shares the source recipe's lists. Its delta values and target id cannot
 * change after construction. ToPoolRecipeWithDeltaAndProductInfo narrows the coordinates to one
 * illuminant/observer and attaches the Ingredients list afterwards, since no constructor takes it.
 */
using Selratia.ColorHub.Domain.CanAggregate;
using Selratia.ColorHub.Domain.ColorAggregate;
using Selratia.ColorHub.Domain.IngredientAggregate;
using System;
using System.Collections.Generic;

namespace Selratia.ColorHub.Domain.RecipeAggregate;

public class PoolRecipeWithDelta : PoolRecipe
{
    /// <summary>
    /// Holds IngredientWithAmount entries, unlike the Ingredient list on PoolRecipeWithIngredients.
    /// The constructors leave it empty, so it has to be assigned afterwards, as
    /// ToPoolRecipeWithDeltaAndProductInfo does for its result.
    /// </summary>
    public IList<IngredientWithAmount> Ingredients { get; set; } = new List<IngredientWithAmount>();

    public PoolRecipeWithDelta()//EF Core
    {
    }

    /// <summary>
    /// The argument order differs from the base constructor: targetColorId is third and the three
    /// delta values come before sku. Many neighbouring parameters share a type (Guid, DateTime,
    /// double), so swapped arguments still compile.
    /// </summary>
    public PoolRecipeWithDelta(Guid id,
        Guid sourceId,
        Guid targetColorId,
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
        RecipeQualityEnum qualityEnum,
        MeasurementGeometryEnum measGeometryTypeEnum,
        DateTime creationDate,
        DateTime modificationDate,
        double deltaE,
        double deltaE2000,
        double deltaECmc,
        string sku,
        double? contrast,
        Guid sampleSourceId,
        HubBandpassCorrectedState? bandpassCorrected) : base(
            id,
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
            qualityEnum,
            measGeometryTypeEnum,
            creationDate,
            modificationDate,
            sku,
            contrast,
            sampleSourceId,
            bandpassCorrected)
    {
        DeltaE = deltaE;
        DeltaE2000 = deltaE2000;
        DeltaECmc = deltaECmc;
        TargetColorId = targetColorId;
    }

    /// <summary>
    /// Copies each field but not the list contents. Coordinates, Components and Properties are the
    /// source recipe's own list objects, so changes through either object show in both. The Id is
    /// kept, not regenerated.
    /// </summary>
    public PoolRecipeWithDelta(PoolRecipe recipe, Guid targetColorId, double deltaE, double deltaE2000, double deltaECmc)
        : this(recipe.Id,
            recipe.SourceId,
            targetColorId,
            recipe.SourceName,
            recipe.SourceSequence,
            recipe.Opacity,
            recipe.Thickness,
            recipe.SpectralData,
            recipe.Unit,
            recipe.Coordinates,
            recipe.Components,
            recipe.Properties,
            recipe.PreviewRgb,
            recipe.Quality,
            recipe.MeasGeometryTypeEnum,
            recipe.CreationDate,
            recipe.ModificationDate,
            deltaE,
            deltaE2000,
            deltaECmc,
            recipe.Sku,
            recipe.Contrast,
            recipe.SampleSourceId,
            recipe.BandpassCorrected)
    {
    }

    /// <summary>
    /// These values are stored as supplied; nothing here checks them against Coordinates or the
    /// target colour.
    /// </summary>
    public double DeltaE { get; }
    public double DeltaE2000 { get; }
    public double DeltaECmc { get; }
    /// <summary>
    /// The parameterless constructor leaves this as Guid.Empty.
    /// </summary>
    public Guid TargetColorId { get; }
   
    /// <summary>
    /// The result gets a one-element coordinate list for illObs, looked up through
    /// GetColorCoordinateForIlluminantObserver, which throws NullColorCoordinate if that coordinate
    /// is missing. The other lists, the deltas and the target id pass through unchanged.
    /// </summary>
    public PoolRecipeWithDeltaAndProductInfo ToPoolRecipeWithDeltaAndProductInfo(string productName,
                                                                                string productTemplateName,
                                                                                Guid productId,
                                                                                IlluminantObserverEnum illObs)
    {
        var o = new PoolRecipeWithDeltaAndProductInfo(Id,
                                                    SourceId,
                                                    TargetColorId,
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
                                                    CreationDate,
                                                    ModificationDate,
                                                    DeltaE,
                                                    DeltaE2000,
                                                    DeltaECmc,
                                                    Sku,
                                                    Contrast,
                                                    SampleSourceId,
                                                    productName,
                                                    productTemplateName,
                                                    productId,
                                                    BandpassCorrected);
        // The constructor has no ingredients parameter, so the list is attached here; it is the
        // same list object, not a copy.
        o.Ingredients = Ingredients;
        return o;
    }
}

/// <summary>
/// Adds product name, template name and product id, which stay settable, unlike the inherited delta
/// values.
/// </summary>
public class PoolRecipeWithDeltaAndProductInfo : PoolRecipeWithDelta
{
    /// <summary>
    /// bandpassCorrected comes last here, after the product fields, while it is passed to the base
    /// in the base's own position.
    /// </summary>
    public PoolRecipeWithDeltaAndProductInfo(Guid id,
                                            Guid sourceId,
                                            Guid targetColorId,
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
                                            RecipeQualityEnum qualityEnum,
                                            MeasurementGeometryEnum measGeometryTypeEnum,
                                            DateTime creationDate,
                                            DateTime modificationDate,
                                            double deltaE,
                                            double deltaE2000,
                                            double deltaECmc,
                                            string sku,
                                            double? contrast,
                                            Guid sampleSourceId,
                                            string productName,
                                            string productTemplateName,
                                            Guid productId,
                                            HubBandpassCorrectedState? bandpassCorrected) : base(
                                                id,
                                                sourceId,
                                                targetColorId,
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
                                                qualityEnum,
                                                measGeometryTypeEnum,
                                                creationDate,
                                                modificationDate,
                                                deltaE,
                                                deltaE2000,
                                                deltaECmc,
                                                sku,
                                                contrast,
                                                sampleSourceId,
                                                bandpassCorrected)
    {
        ProductName = productName;
        ProductTemplateName = productTemplateName;
        ProductId = productId;
    }

    public string ProductName { get; set; }
    public string ProductTemplateName { get; set; }
    public Guid ProductId { get; set; }
}
