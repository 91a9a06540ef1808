namespace Selratia.Produce.ProductionAssessment.Domain.Interfaces;

/// <summary>
/// Represents the passed info of an assessment sample.
/// </summary>
public interface IAssessmentPassedInfo
{
    /// <summary>
    /// Represents whether the sample has passed (evaluation) the given limit.
    /// </summary>
    /// <remarks>
    /// Null indicates that the passed state is not evaluable. In combination
    /// with the value null, a comparison in the calling service is possible.
    /// </remarks>
    bool? IsPassed { get; }

    /// <summary>
    /// Represents the index of the evaluation where the sample has passed (evaluation) the given limit.
    /// </summary>
    /// <remarks>
    /// Null indicates that the index is not evaluable. In combination
    /// with the value null, a comparison in the calling service is possible.
    /// </remarks>
    int? EvaluationIndex { get; }
}
