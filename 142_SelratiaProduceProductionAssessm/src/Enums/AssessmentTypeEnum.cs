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
    AcceptExisting, // used by 025_SelratiaProduceProductionAssessm
    Baseline, // used by 025_SelratiaProduceProductionAssessm
    Batch, // used by 025_SelratiaProduceProductionAssessm
    BatchCorrectionColoristFormulation, // used by 025_SelratiaProduceProductionAssessm
    Certified, // used by 025_SelratiaProduceProductionAssessm
    ColorFormula, // used by 025_SelratiaProduceProductionAssessm
    ColorFormulaAccessorName, // used by 025_SelratiaProduceProductionAssessm
    FormulationColorimetric, // used by 025_SelratiaProduceProductionAssessm
    FormulationComparison, // used by 025_SelratiaProduceProductionAssessm
    Known, // used by 025_SelratiaProduceProductionAssessm
    LegacyWithoutRecipes, // used by 025_SelratiaProduceProductionAssessm
    Measured, // used by 025_SelratiaProduceProductionAssessm
    MonoAssessment, // used by 025_SelratiaProduceProductionAssessm
    Physical, // used by 025_SelratiaProduceProductionAssessm
    RecipeKnownSubstrate, // used by 025_SelratiaProduceProductionAssessm
    Spot, // used by 025_SelratiaProduceProductionAssessm
    StandardOnly, // used by 025_SelratiaProduceProductionAssessm
    Thickness, // used by 025_SelratiaProduceProductionAssessm
    Unknown, // used by 025_SelratiaProduceProductionAssessm
    // used by 149_SelratiaUI
    Evaluation,
    Reference, // used by 053_SelratiaProduceProductionAssessm
    ProductionAssessment, // used by 053_SelratiaProduceProductionAssessm
    BatchCorrection, // used by 053_SelratiaProduceProductionAssessm
}
