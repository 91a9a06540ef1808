namespace Selratia.Produce.ProductionAssessment.Domain.Interfaces;

/// <summary>
/// Represents the assessment measurement.
/// </summary>
public interface IAssessmentMeasurement
{
    /// <summary>
    /// Spectral data of the measurement.
    /// </summary>
    IAssessmentSpectralDataBase SpectralData { get; }
}
