using Selratia.Produce.ProductionAssessment.Domain.Enums;

namespace Selratia.Produce.ProductionAssessment.Domain.Interfaces;

/// <summary>
/// Represents a request for an assessment.
/// </summary>
public interface IAssessmentRequest
{
    /// <summary>
    /// Gets the type of the assessment.
    /// </summary>
    AssessmentTypeEnum AssessmentType { get; }

    /// <summary>
    /// Gets the type of the container of the assessment.
    /// </summary>
    AssessmentContainerTypeEnum AssessmentContainerType { get; }

    /// <summary>
    /// Gets the assessment identifier.
    /// </summary>
    IAssessmentIdentifier Identifier { get; }

    /// <summary>
    /// Gets the desired name of the container.
    /// </summary>
    string? DesiredContainerName { get; }

    /// <summary>
    /// True only when the target has at least one spectrum and its first spectrum has at least one
    /// value. A null or empty outer array, or an empty first spectrum, gives false. Only the first
    /// entry is checked, so later empty spectra still count as present.
    /// </summary>
    bool HasTargetSpectra { get; }

    /// <summary>
    /// Gets the physical sample.
    /// </summary>
    IAssessmentRequestPhysicalSample? PhysicalSample { get; }

    /// <summary>
    /// Gets the template selection.
    /// </summary>
    IAssessmentRequestTemplateSelection TemplateSelection { get; }

    /// <summary>
    /// Gets the target object.
    /// </summary>
    IAssessmentRequestTarget Target { get; }

    /// <summary>
    /// Gets the evaluation parameters.
    /// </summary>
    IAssessmentRequestEvaluation Evaluation { get; }

    /// <summary>
    /// Gets the custom properties.
    /// </summary>
    List<IAssessmentCustomProperty>? Properties { get; }

    /// <summary>
    /// Gets the correction options.
    /// </summary>
    IAssessmentCorrectionOptions CorrectionOptions { get; }
}
