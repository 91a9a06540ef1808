namespace Selratia.Produce.ProductionAssessment.Domain.Interfaces;

/// <summary>
/// Provides additional information about a correction.
/// </summary>
public interface IAssessmentCorrectionInfo
{
    /// <summary>
    /// Represents a spectral engine warning (If not null).
    /// </summary>
    string SeWarning { get; }
}
