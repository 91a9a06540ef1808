namespace Selratia.Produce.ProductionAssessment.Domain.Interfaces;

/// <summary>
/// Represents an assessment search result (id, customProperties).
/// </summary>
public interface IAssessmentSearchResult
{
    /// <summary>
    /// Identifies a matched assessment; the properties carry the searchable values.
    /// </summary>
    string Id { get; }
    IReadOnlyCollection<IAssessmentCustomProperty> Properties { get; }
}
