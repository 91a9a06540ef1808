namespace Selratia.Produce.ProductionAssessment.Domain.Interfaces;

/// <summary>
/// Represents a substrate prepared for a production assessment.
/// </summary>
public interface IAssessmentSubstrate
{
    /// <summary>
    /// Gets the color preview information of the substrate.
    /// </summary>
    IAssessmentColorPreview ColorPreview { get; }

    /// <summary>
    /// Gets the measurement data of the substrate sample.
    /// </summary>
    IAssessmentMeasurement Measurement { get; }
}
