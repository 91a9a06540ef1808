namespace Selratia.Produce.ProductionAssessment.Domain.Enums;

/// <summary>
/// Represents possible sorting directions for query execution for columns.
/// </summary>
public enum ProductionAssessmentSortingDirectionEnum
{
    /// <summary>
    /// Ascending order
    /// </summary>
    Ascending,
    /// <summary>
    /// Descending order
    /// </summary>
    Descending
}
