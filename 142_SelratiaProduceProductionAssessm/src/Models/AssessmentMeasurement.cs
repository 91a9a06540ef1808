/*
 * Wraps one set of spectral data as a measurement. The reference is stored without a null check
 * and cannot be replaced.
 */
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;

namespace Selratia.Produce.ProductionAssessment.Domain.Models;

public class AssessmentMeasurement : IAssessmentMeasurement
{
    public AssessmentMeasurement(IAssessmentSpectralDataBase spectralData)
    {
        SpectralData = spectralData;
    }

    public IAssessmentSpectralDataBase SpectralData { get; }
}
