namespace Selratia.Produce.ProductionAssessment.Domain.Interfaces;

/// <summary>
/// Represents a template for assessment limits.
/// </summary>
public interface IAssessmentLimitTemplate
{
    /// <summary>
    /// The index of the limit template.
    /// </summary>
    int Index { get; }

    /// <summary>
    /// The html color of the limit template.
    /// </summary>
    string HtmlColor { get; }
}
