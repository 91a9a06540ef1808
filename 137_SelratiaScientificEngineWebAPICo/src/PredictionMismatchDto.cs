/*
 * Identifies one prediction that did not match, by calibration sample, substrate region, spectrum
 * condition and geometry.
 */
using System;

namespace Selratia.ScientificEngine.WebAPI.Contracts;

public record PredictionMismatchDto
{
    public required Guid CalibrationSampleId { get; init; }
    public required Guid SubstrateRegionId { get; init; }
    public required Guid SpectrumConditionId { get; init; }
    public required string Geometry { get; init; }
}
