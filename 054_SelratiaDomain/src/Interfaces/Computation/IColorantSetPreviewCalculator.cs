using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;

namespace Selratia.Domain.Interfaces.Computation;

/// <summary>
/// Recalculates the colour previews stored for a colorant set.
/// </summary>
public interface IColorantSetPreviewCalculator
{
    /// <summary>
    /// Returns a flag telling whether the previews of the calibration sample solid recipes were
    /// updated.
    /// </summary>
    bool UpdateColorPreviewOfCalibrationSampleSolidRecipes(ColorantSet colorantSet);

    /// <summary>
    /// If force == false the PreviewUpdateState of the ColorantSet is set to wrong if colorants of the ColorantSet change.
    /// If force == true the ColorantSetPreviews are calculated for every SpectrumCondition of every IngredientCondition even if they don't need updates.
    /// If o$ ColorantSet.CurrentCostState == CostState.ok then the costs will be recalculated.
    /// Throws exception if something went wrong, like calculating the color preview for an ingredient, the algorithm hardcoded or formulas formulas are wrong.
    /// Format Standard gets invariant culture.
    ///
    /// </summary>
    /// <remarks>concentrations are recalculated as well</remarks>
    bool CalculateColorPreview(ColorantSet colorantSet, SpectrumCondition spectrumCondition, bool force);

    /// <summary>
    /// If force == false the PreviewUpdateState of the ColorantSet is set to wrong if colorants of the ColorantSet change.
    /// If force == true the ColorantSetPreviews are calculated for every SpectrumCondition of every IngredientCondition even if they don't need updates.
    /// If o$ ColorantSet.CurrentCostState == CostState.ok then the costs will be recalculated.
    /// Throws exception if something went wrong, like calculating the color preview for an ingredient, the algorithm hardcoded or formulas formulas are wrong.
    /// Format Standard gets invariant culture.
    ///
    /// </summary>
    /// <remarks>concentrations are recalculated as well</remarks>
    bool CalculateColorPreview(ColorantSet colorantSet, SpectrumCondition spectrumCondition,
        IReadOnlyCollection<IReadOnlyCommonIngredient> ingredients, bool force);
}
