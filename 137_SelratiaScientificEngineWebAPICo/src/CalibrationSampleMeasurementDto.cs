using System;

namespace Selratia.ScientificEngine.WebAPI.Contracts;

/// <summary>
/// A calibration sample measurement.
/// Basically a measurement, but with weak typed <see cref="SpectrumConditionDto"/> and without the Ink.
/// </summary>
public record CalibrationSampleMeasurementDto
{
    /// <summary>
    /// Required yet nullable: the property must be present, but an explicit null is allowed.
    /// </summary>
    public required Guid? SubstrateRegionId { get; init; }
    public required SpectralDataDto Spectrum { get; init; }
    public required SpectrumConditionDto SpectrumCondition { get; init; }
    public required bool ConsiderUvSetting { get; init; }
    /// <summary>
    /// Optional and nullable, unlike the other identifiers, so it may be absent.
    /// </summary>
    public Guid? Id { get; init; }

    public IdentifiedSpectrumConditionFilterDto Filter { get; init; }
}
