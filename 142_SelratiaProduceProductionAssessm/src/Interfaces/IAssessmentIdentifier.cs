using Selratia.Produce.ProductionAssessment.Domain.Enums;

namespace Selratia.Produce.ProductionAssessment.Domain.Interfaces;

/// <summary>
/// Represents the identify of an production assessment.
/// </summary>
public interface IAssessmentIdentifier
{
    /// <summary>
    /// The batch id.
    /// </summary>
    string BatchId { get; }

    /// <summary>
    /// The target id.
    /// </summary>
    string TargetId { get; }

    /// <summary>
    /// The sample id.
    /// </summary>
    string SampleId { get; }

    /// <summary>
    /// The assessment type.
    /// </summary>
    AssessmentTypeEnum AssessmentType { get; }

    /// <summary>
    /// The assessment container type.
    /// </summary>
    AssessmentContainerTypeEnum AssessmentContainerType { get; }

    /// <summary>
    /// Returns a string that represents the identifier for an end user.
    /// </summary>
    string ToDisplayString();
}
