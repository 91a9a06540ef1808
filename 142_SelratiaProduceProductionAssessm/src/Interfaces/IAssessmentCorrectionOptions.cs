using Selratia.Produce.ProductionAssessment.Domain.Enums;
using Selratia.Produce.ProductionAssessment.Domain.Values;

namespace Selratia.Produce.ProductionAssessment.Domain.Interfaces;

/// <summary>
/// Options for assessment correction process.
/// </summary>
public interface IAssessmentCorrectionOptions
{
    /// <summary>
    /// Batch correction type. (e.g. "Minimal Addition (No Binder)")
    /// </summary>
    BatchCorrectionTypeEnum BatchCorrectionTypeEnum { get; }

    /// <summary>
    /// Formulation type for recipe.
    /// </summary>
    FormulationTypeEnum FormulationType { get; }

    /// <summary>
    /// Target total amount.
    /// </summary>
    double? TargetAmount { get; }

    /// <summary>
    /// Maximum addition amount.
    /// </summary>
    double? MaxAdditionAmount { get; }

    /// <summary>
    /// Maximum addition delta E.
    /// </summary>
    double? MaxAdditionDeltaE { get; }

    /// <summary>
    /// Maximum capacity for recipe ingredients.
    /// </summary>
    double? MaximumCapacity { get; }

    /// <summary>
    /// Contrast lower limit.
    /// </summary>
    ContrastLowerLimit ContrastLowerLimit { get; }

    /// <summary>
    /// Contrast upper limit.
    /// </summary>
    ContrastUpperLimit ContrastUpperLimit { get; }

    /// <summary>
    /// Fixed ingredient skus.
    /// </summary>
    IReadOnlyList<string> FixedIngredientSkus { get; }
}
