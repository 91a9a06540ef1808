namespace Selratia.Produce.ProductionAssessment.Domain.Enums;

/// <summary>
/// Represents the type of assessment.
/// </summary>
public enum AssessmentTypeEnum
{
    /// <summary>
    /// Colorimetric assessment with a color recipe.
    /// </summary>
    ColorimetricWithRecipe,
    /// <summary>
    /// Visual assessment with a color recipe. In this process we omit comparing spectral data and the values are just visual.
    /// </summary>
    VisualWithRecipe,
    /// <summary>
    /// Colorimetric measurement for standard creation generation, without a specific recipe.
    /// </summary>
    StandardCreation,
    /// <summary>
    /// Colorimetric assessment without a recipe (e.g. container job).
    /// </summary>
    ColorimetricWithoutRecipe,
    AcceptExisting,
    Baseline,
    Batch,
    BatchCorrectionColoristFormulation,
    Certified,
    ColorFormula,
    ColorFormulaAccessorName,
    FormulationColorimetric,
    FormulationComparison,
    Known,
    LegacyWithoutRecipes,
    Measured,
    MonoAssessment,
    Physical,
    RecipeKnownSubstrate,
    Spot,
    StandardOnly,
    Thickness,
    Unknown,
    Evaluation,
    Reference,
    ProductionAssessment,
    BatchCorrection,
}
