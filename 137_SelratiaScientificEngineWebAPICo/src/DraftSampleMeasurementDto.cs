/*
 * Record of one draft-sample measurement with its condition ids and measured Lab and RGB values.
 */
using System;

namespace Selratia.ScientificEngine.WebAPI.Contracts;

public record DraftSampleMeasurementDto
{
    public required Guid MeasurementId { get; init; }
    /// <summary>
    /// Required yet nullable: the initializer must set it, but null is allowed.
    /// </summary>
    public required Guid? SubstrateRegionId { get; init; }
    public required Guid SpectrumConditionId { get; init; }
    public required Guid SpectrumConditionFilterId { get; init; }
    public required string SubstrateName { get; init; }
    public required string Geometry { get; init; }
    public required LabDto LabMeasured { get; init; }
    public required string RgbMeasured { get; init; }
}
