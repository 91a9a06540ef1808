namespace Selratia.Produce.ProductionAssessment.Domain.Interfaces;

/// <summary>
/// Represents a target prepared for a production assessment.
/// </summary>
public interface IAssessmentTarget
{
    /// <summary>
    /// Gets the color preview information of the target.
    /// </summary>
    IAssessmentColorPreview ColorPreview { get; }

    /// <summary>
    /// Gets the properties of the target.
    /// </summary>
    IAssessmentTargetProperties Properties { get; }

    /// <summary>
    /// Gets the measurement data of the target sample.
    /// </summary>
    IAssessmentMeasurement Measurement { get; }
}
