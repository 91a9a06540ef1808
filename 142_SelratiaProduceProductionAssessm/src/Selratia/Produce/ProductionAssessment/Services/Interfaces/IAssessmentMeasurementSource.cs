namespace Selratia.Produce.ProductionAssessment.Services.Interfaces;

using Selratia.Produce.ProductionAssessment.Domain.Interfaces;

/// <summary>
/// Represents a source for obtaining assessment spectral data for a given job.
/// </summary>
public interface IAssessmentMeasurementSource
{
    /// <summary>
    /// Gets the spectral data for the specified assessment job.
    /// </summary>
    /// <param name="job">The assessment job for which to retrieve spectral data. Cannot be null.</param>
    /// <returns>An assessment spectral data instance containing the spectral information for the specified job. Returns null if
    /// no spectral data is available for the job.</returns>
    IAssessmentSpectralDataBase? GetSpectralData(IAssessmentJobBase job);
}
