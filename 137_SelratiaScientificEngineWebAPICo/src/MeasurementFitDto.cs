/*
 * One measurement's fit result for a spectrum condition filter: DeltaE, residual, predicted Lab
 * and RGB, and inclusion status.
 */
namespace Selratia.ScientificEngine.WebAPI.Contracts;

public record MeasurementFitDto
{
	/// <summary>
	/// Required yet nullable: initializers must assign it, but null is allowed.
	/// </summary>
	public required Guid? SubstrateRegionId { get; init; }
	public required Guid SpectrumConditionFilterId { get; init; }
	public required double DeltaE { get; init; }
	public required double Residual { get; init; }
	public required LabDto LabPredicted { get; init; }
	public required string RgbPredicted { get; init; }
	public required string InclusionStatus { get; init; }
}
