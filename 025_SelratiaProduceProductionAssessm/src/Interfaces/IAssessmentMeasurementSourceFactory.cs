/*
 * Wraps either an averaged instrument measurement or a stored library sample as the same
 * assessment measurement source type, so callers can handle both alike.
 */
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Produce.ProductionAssessment.Domain.Models;
using Selratia.Produce.ProductionAssessment.Services.Interfaces;

namespace Selratia.Produce.ProductionAssessment.Client.Interfaces;

public interface IAssessmentMeasurementSourceFactory
{
    IAssessmentMeasurementSource FromInstrument(AveragedMeasurement measurement);
    IAssessmentMeasurementSource FromLibrarySample(Sample sample);
}
