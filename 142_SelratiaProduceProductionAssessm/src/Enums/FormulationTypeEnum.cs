namespace Selratia.Produce.ProductionAssessment.Domain.Enums;

/// <summary>
/// Formulation type for recipe.
/// </summary>
public enum FormulationTypeEnum
{
    /// <summary>
    /// Weight formulation type. Used to calculate parts by weight (pbw).
    /// </summary>
    Weight,
    /// <summary>
    /// Volume formulation type. Used to calculate parts by volume (pbv).
    /// </summary>
    Volume,
    Auto,
    Batch,
    MatchAndCorrect,
    Recipe,
}
