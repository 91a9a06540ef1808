namespace Selratia.Produce.ProductionAssessment.Domain.Enums;

/// <summary>
/// Represents the bandpass correction state of a measurement.
/// </summary>
public enum ProductionAssessmentBandpassCorrectedState
{
    /// <summary>
    /// The bandpass correction state is unknown.
    /// </summary>
    Unknown,
    /// <summary>
    /// The measurement is not bandpass corrected.
    /// </summary>
    NotCorrected,
    /// <summary>
    /// The measurement is bandpass corrected.
    /// </summary>
    Corrected
}
