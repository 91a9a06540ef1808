/*
 * Creates, fetches and edits classical standards; every call returns a Standard, including the two
 * measurement methods that take a standard as input.
 */
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;

namespace Selratia.Produce.ProductionAssessment.Client.Interfaces;

public interface IClassicalStandardAccessor
{
    Task<Standard> CreateStandardAsync(IAssessmentRequest request, IAssessmentSettings assessmentSettings, CancellationToken ct = default);
    Task<Standard> GetStandardAsync(IAssessmentIdentifier assessmentIdentifier, CancellationToken ct = default);
    Task<Standard> AddMeasurementAsync(Standard standard, IAssessmentMeasurement assessmentMeasurement, CancellationToken ct = default);
    /// <summary>
    /// Clears the given standard's measurements and hands back a Standard rather than returning
    /// nothing.
    /// </summary>
    Task<Standard> DeleteMeasurementsAsync(Standard standard, CancellationToken ct = default);
}
