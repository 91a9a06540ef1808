using Selratia.Specify.Domain.Models.SampleAggregate;

namespace Selratia.Produce.ProductionAssessment.Domain.Interfaces;

/// <summary>
/// Spectral data of an measurement in a production assessment context.
/// </summary>
public interface IAssessmentSpectralDataBase
{
    /// <summary>
    /// The surface temperature of the sample.
    /// </summary>
    Temperature SurfaceTemperature { get; }

    /// <summary>
    /// The ambient temperature while measurement.
    /// </summary>
    Temperature AmbientTemperature { get; }
}
