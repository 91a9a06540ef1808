/*
 * Attaches an ingredient list to a recipe and supports three steps: comparing two records of the
 * same source and sequence, adding delta values, and flagging whether an update is needed. Each
 * step builds a new object of the next type in the chain, from PoolRecipeWithIngredients to
 * PoolRecipeWithIngredientsAndDelta to PoolRecipeWithIngredientsAndDeltaNeedsUpdate, handing the
 * same list objects along. CompareSameVersionRecipe requires a matching SourceId and
 * SourceSequence. It then asks HasDifferences whether any compared field differs, using a
 * tolerance for some doubles and exact text matching for the rest.
 */
using Selratia.ColorHub.Domain.CanAggregate;
using Selratia.ColorHub.Domain.ColorAggregate;
using Selratia.ColorHub.Domain.IngredientAggregate;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selratia.ColorHub.Domain.RecipeAggregate;

public class PoolRecipeWithIngredients : PoolRecipe
{
    /// <summary>
    /// Get-only, so only constructors set it; the full constructor stores the passed list object
    /// itself.
    /// </summary>
    public IList<Ingredient> Ingredients { get; } = new List<Ingredient>();

    /// <summary>
    /// Leaves Ingredients empty and all recipe fields at their defaults.
    /// </summary>
    public PoolRecipeWithIngredients()//json
    {
    }

    /// <summary>
    /// ingredients sits between measGeometryTypeEnum and creationDate, so the order here differs
    /// from the base constructor and from PoolRecipeWithDelta.
    /// </summary>
    public PoolRecipeWithIngredients(Guid id,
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
        RecipeQualityEnum qualityEnum,
        MeasurementGeometryEnum measGeometryTypeEnum,
        IList<Ingredient> ingredients,
        DateTime creationDate,
        DateTime modificationDate,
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
        Ingredients = ingredients;
    }

    /// <summary>
    /// Throws InvalidOperationException unless recipe has the same SourceId and SourceSequence. The
    /// result carries this instance's fields and Ingredients, not the argument's, plus the flag
    /// from HasDifferences. Id, dates and Sku come from this instance and take no part in the
    /// comparison.
    /// </summary>
    public DuplicatePoolRecipeWithIngredients CompareSameVersionRecipe(PoolRecipe recipe)
    {
        if (recipe.SourceId != this.SourceId || recipe.SourceSequence != this.SourceSequence)
            throw new InvalidOperationException("Cannot compare different recipes");

        return new DuplicatePoolRecipeWithIngredients(
            this.Id,
            this.SourceId,
            this.SourceName,
            this.SourceSequence,
            this.Opacity,
            this.Thickness,
            this.SpectralData,
            this.Unit,
            this.Coordinates,
            this.Components,
            this.Properties,
            this.PreviewRgb,
            this.Quality,
            this.MeasGeometryTypeEnum,
            this.Ingredients,
            this.HasDifferences(recipe),
            this.CreationDate,
            this.ModificationDate,
            this.Sku,
            this.Contrast,
            this.SampleSourceId,
            this.BandpassCorrected);
    }
    /// <summary>
    /// Returns true at the first field that differs between recipe and this instance. Opacity,
    /// Contrast and Thickness use epsilon: with the default 0.0001, opacities 0.5 and 0.50005 count
    /// as equal. Opacity and Contrast are skipped when either side is null, so null against 0.7 is
    /// no difference. Sku, SampleSourceId, BandpassCorrected and the dates are not compared.
    /// </summary>
    private bool HasDifferences(PoolRecipe recipe, double epsilon = 0.0001)
    {
        if (Opacity is not null && recipe.Opacity is not null && Math.Abs((double)recipe.Opacity - (double)Opacity) > epsilon) return true;
        if (Contrast is not null && recipe.Contrast is not null && Math.Abs((double)recipe.Contrast - (double)Contrast) > epsilon) return true;
        if (recipe.Quality != Quality) return true;
        if (Math.Abs(recipe.Thickness - Thickness) > epsilon) return true;
        if (recipe.Unit != Unit) return true;
        if (recipe.SourceName != SourceName) return true;

        // Joins the values into text with a leading comma, e.g. [1.5, 2] gives ",1.5,2", so the
        // spectra must match exactly in length, order and formatted value, with no epsilon.
        var existingSpectralDataString = recipe.SpectralData.Aggregate("", (existing, newData) => $"{existing},{newData}");
        var newSpectralDataString = SpectralData.Aggregate("", (existing, newData) => $"{existing},{newData}");

        if (existingSpectralDataString != newSpectralDataString) return true;

        if (recipe.MeasGeometryTypeEnum != MeasGeometryTypeEnum) return true;

        // Each component becomes "IngredientId-Amount", so amounts are compared exactly as text
        // and the order of components does not matter.
        var existingComponent = recipe.Components.Select(c => $"{c.IngredientId}-{c.Amount}").ToList();
        var newComponent = Components.Select(c => $"{c.IngredientId}-{c.Amount}").ToList();

        // Except ignores duplicates, so a repeated entry is not reported. Both directions are
        // checked, so a component that exists in only one version counts as a difference.
        var componentDifferences = existingComponent.Except(newComponent).Concat(newComponent.Except(existingComponent)).ToList();

        if (componentDifferences.ToList().Count != 0) return true;

        // Coordinates are keyed on their five values only, so IlluminantObserver is not part of
        // the key. The check is one-way: it reports coordinates of recipe that are missing here,
        // but not the reverse.
        var existingColors = recipe.Coordinates.Select(c => $"C[{c.C}],H[{c.H}],CIEA[{c.Ciea}],CIEB[{c.Cieb}],CIEl[{c.Ciel}]").ToList();
        var newColors = Coordinates.Select(c => $"C[{c.C}],H[{c.H}],CIEA[{c.Ciea}],CIEB[{c.Cieb}],CIEl[{c.Ciel}]").ToList();

        var colorDifferences = existingColors.Except(newColors).ToList();
        if (colorDifferences.ToList().Count != 0) return true;

        // A one-way set comparison: a property that exists only in this version is not reported.
        var existingProperties = recipe.Properties.Select(p => p.PropertyTypeId+":"+p.Value).ToList();
        var newProperties = Properties.Select(p => p.PropertyTypeId + ":" + p.Value).ToList();

        var propertyDifferences = existingProperties.Except(newProperties).ToList();
        if (propertyDifferences.ToList().Count != 0) return true;

        // This is the last check; it uses Rgb's Equals rather than text.
        if (!recipe.PreviewRgb.Equals(PreviewRgb)) return true;

        return false;
    }


    /// <summary>
    /// Moves this recipe, its ingredients and the same lists into the delta-carrying type.
    /// Coordinates are kept in full, unlike in NeedsUpdate below.
    /// </summary>
    public PoolRecipeWithIngredientsAndDelta AddDelta(double deltaE, double deltaE2000, double deltaECmc)
    {
        return new PoolRecipeWithIngredientsAndDelta(this.Id,
                                this.SourceId,
                                this.SourceName,
                                this.SourceSequence,
                                this.Opacity,
                                this.Thickness,
                                this.SpectralData,
                                this.Unit,
                                this.Coordinates,
                                this.Components,
                                this.Properties,
                                this.PreviewRgb,
                                this.Quality,
                                this.MeasGeometryTypeEnum,
                                this.Ingredients,
                                deltaE, 
                                deltaE2000,
                                deltaECmc,
                                this.CreationDate,
                                this.ModificationDate,
                                this.Sku,
                                this.Contrast,
                                this.SampleSourceId,
                                this.BandpassCorrected);
    }
}

/// <summary>
/// These delta properties are separate from those on PoolRecipeWithDelta; the two hierarchies meet
/// only at PoolRecipe.
/// </summary>
public class PoolRecipeWithIngredientsAndDelta : PoolRecipeWithIngredients
{
    public PoolRecipeWithIngredientsAndDelta()//json
    { 
    }
    /// <summary>
    /// The deltas come after ingredients and before creationDate, a different position than in
    /// PoolRecipeWithDelta's constructor.
    /// </summary>
    public PoolRecipeWithIngredientsAndDelta(Guid id,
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
        RecipeQualityEnum qualityEnum,
        MeasurementGeometryEnum measGeometryTypeEnum,
        IList<Ingredient> ingredients,
        double deltaE,
        double deltaE2000,
        double deltaECmc,
        DateTime creationDate,
        DateTime modificationDate,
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
            ingredients,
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
    }

    public double DeltaE { get; }
    public double DeltaE2000 { get; }
    public double DeltaECmc { get; }
    /// <summary>
    /// The result gets a one-element coordinate list for illObs and throws NullColorCoordinate when
    /// that coordinate is absent; needsUpdate is stored as passed, not computed.
    /// </summary>
    public PoolRecipeWithIngredientsAndDeltaNeedsUpdate NeedsUpdate(bool needsUpdate, IlluminantObserverEnum illObs)
    {
        return new PoolRecipeWithIngredientsAndDeltaNeedsUpdate(this.Id,
                                this.SourceId,
                                this.SourceName,
                                this.SourceSequence,
                                this.Opacity,
                                this.Thickness,
                                this.SpectralData,
                                this.Unit,
                                new List<RecipeColorCoordinate> { GetColorCoordinateForIlluminantObserver(illObs) },
                                this.Components,
                                this.Properties,
                                this.PreviewRgb,
                                this.Quality,
                                this.MeasGeometryTypeEnum,
                                this.Ingredients,
                                this.DeltaE,
                                this.DeltaE2000,
                                this.DeltaECmc,
                                needsUpdate,
                                this.CreationDate,
                                this.ModificationDate,
                                this.Sku,
                                this.Contrast,
                                this.SampleSourceId,
                                this.BandpassCorrected);
    }
}

/// <summary>
/// Adds only a NeedsUpdate flag to the delta recipe.
/// </summary>
public class PoolRecipeWithIngredientsAndDeltaNeedsUpdate : PoolRecipeWithIngredientsAndDelta
{
    public PoolRecipeWithIngredientsAndDeltaNeedsUpdate() { }

    public PoolRecipeWithIngredientsAndDeltaNeedsUpdate(Guid id,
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
        RecipeQualityEnum qualityEnum,
        MeasurementGeometryEnum measGeometryTypeEnum,
        IList<Ingredient> ingredients,
        double deltaE,
        double deltaE2000,
        double deltaECmc,
        bool needsUpdate,
        DateTime creationDate,
        DateTime modificationDate,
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
            ingredients,
            deltaE,
            deltaE2000,
            deltaECmc,
            creationDate,
            modificationDate,
            sku,
            contrast,
            sampleSourceId,
            bandpassCorrected)
    {
        NeedsUpdate = needsUpdate;
    }

    /// <summary>
    /// This property shares its name with the inherited NeedsUpdate method and hides it. On a
    /// reference of this type, NeedsUpdate is the flag; the method is reachable only through a
    /// base-typed reference.
    /// </summary>
    public bool NeedsUpdate { get; set; }
}
