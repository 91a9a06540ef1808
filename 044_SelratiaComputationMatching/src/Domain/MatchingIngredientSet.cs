/*
 * Holds the ingredients used for matching together with the engine settings. It turns each
 * ingredient's stored percentages into per-unit factors for the main component, the secondary
 * binder and the solvent. Concentrations are stored by volume or by weight according to
 * Volumetric, and a shared private helper returns the multiplier that moves them into the
 * requested basis using the ingredient's density. Ink-industry sets derive amounts from the
 * solvent fraction and give no binder factor, while other industries choose the amount by
 * ingredient type. The index-based overloads look up MatchingIngredients and delegate.
 */
using Selratia.Domain.Constants;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;

// ReSharper disable MemberCanBeInternal
namespace Selratia.Computation.Matching.Domain;

public class MatchingIngredientSet: IIngredientSet
{
    public required IList<Ingredient> MatchingIngredients { get; init; }

    
    #region Implementation of IIngredientSet

    /// <summary>
    /// Exposes the same list through the interface as IIngredient items without copying it.
    /// </summary>
    public IEnumerable<IIngredientSet.IIngredient> Ingredients => this.MatchingIngredients;

    #endregion
    

    public required ScientificEngineModel ScientificEngineModel { get; init; }
    
    public required ScientificEngineFormat ScientificEngineFormat { get; init; }

    public required double CalibrationTiter { get; init; }
    
    public required bool HasOpticalContact { get; init; }

    public required bool IsFibers { get; init; }
    
    public required bool Volumetric { get; init; }
    
    public required IndustryTypeSafe Industry { get; init; }

    /// <summary>
    /// Returns 1 when the stored and requested bases match. Stored by volume but requested by
    /// weight gives 1/Density, and stored by weight but requested by volume gives Density. For
    /// example, Density 2 stored by volume and requested by weight gives 0.5.
    /// </summary>
    private double GetVolumetricConversionFactor(Ingredient ingredient, bool byVolume)
    {
        double conversionFactor;
        if (this.Volumetric)
        {
            // ingredient concentration is stored in volumetric mode
            if (byVolume)
            {
                conversionFactor = 1; // volumetric -> volumetric = no conversion
            }
            else
            {
                conversionFactor = 1d / ingredient.Density; // math conversion: volumetric -> gravimetric -> divide by density
            }
        }
        else
        {
            // ingredient concentration is stored in gravimetric mode
            if (byVolume)
            {
                conversionFactor = ingredient.Density; // multiply by density
            }
            else
            {
                conversionFactor = 1; // gravimetric -> gravimetric = no conversion
            }
        }
        return conversionFactor;
    }

    public double GetMainComponentAmountFactor(Ingredient? ingredient, bool byVolume)
    {
        double amount;
        // Ink: the non-solvent share, which is 100 minus SolventFraction when that fraction is
        // positive, otherwise the whole 100.
        if (this.Industry is { IsInkIndustry: true })
        {
            amount = ingredient is { SolventFraction: > 0d } ? 100d - ingredient.SolventFraction : 100d;
        }
        else
        {
            // Other industries: binders use BindConc, solvents count fully at 100, and every other
            // type uses Conc.
            amount = ingredient?.IngredientType switch
            {
                IngredientType.Binder => ingredient.BindConc,
                IngredientType.Solvent => 100d,
                _ => ingredient!.Conc
            };
        }

        // The percentage becomes a fraction before the unit conversion. For example, Conc 40
        // stored by weight, requested by volume, with Density 1.5, gives 0.4 × 1.5 = 0.6.
        double conversionFactor = GetVolumetricConversionFactor(ingredient!, byVolume);
        return amount / 100d * conversionFactor;
    }
    
    public double GetMainComponentAmountFactor(int ingredientIndex, bool byVolume)
    {
        return GetMainComponentAmountFactor(MatchingIngredients[ingredientIndex], byVolume);
    }

    public double? GetSecondaryBinderAmountFactor(Ingredient ingredient, bool byVolume)
    {
        // Ink sets and binders get null. A binder's BindConc is already its main-component amount.
        if (this.Industry.IsInkIndustry || ingredient.IngredientType == IngredientType.Binder)
        {
            return null;
        }

        double conversionFactor = GetVolumetricConversionFactor(ingredient!, byVolume);

        // BindConc as a fraction, converted to the requested basis.
        return (ingredient.BindConc / 100d) * conversionFactor;
    }

    public double? GetSecondaryBinderAmountFactor(int ingredientIndex, bool byVolume)
    {
        return GetSecondaryBinderAmountFactor(MatchingIngredients[ingredientIndex], byVolume);
    }

    public double? GetSolventAmountFactor(Ingredient ingredient)
    {
        // Only ink sets have a solvent factor, which is SolventFraction as a fraction (25 gives
        // 0.25). Every other industry gets null.
        return this.Industry.IsInkIndustry ? ingredient.SolventFraction / 100d : null;
    }

    public double? GetSolventAmountFactor(int ingredientIndex)
    {
        return GetSolventAmountFactor(MatchingIngredients[ingredientIndex]);
    }

    public class Ingredient: IIngredientSet.IIngredient
    {
        public required Guid Oid { get; init; }

        public required string Name { get; init; }

        public required IIngredientSet.OpticalData OpticalData { get; init; }

        public required IngredientType IngredientType { get; init; }

        public required EffectType? Effect { get; init; }

        public required ColorGroup ColorGroup { get; init; }

        public required double Strength { get; init; }

        public required IReadOnlyCollection<ExpertKey>? ExpertKeys { get; init; }

        /// <summary>
        /// Used by the conversion helper to switch between volumetric and gravimetric amounts.
        /// </summary>
        public required double Density { get; init; }
        
        public required double BindConc { get; init; }
        
        public required double Conc { get; init; }

        public required bool IsOpaqueBinder { get; init; }

        /// <summary>
        /// A percentage; ink-industry factors subtract it from 100 or divide it by 100.
        /// </summary>
        public required double SolventFraction { get; init; }
    }

    public class ExpertKey
    {
        public required Guid Oid { get; init; }

        public required string Key { get; init; }
        
        public required double Value { get; init; }
    }
}
