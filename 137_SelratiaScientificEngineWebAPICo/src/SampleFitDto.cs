/*
 * Groups the per-measurement fit results belonging to one sample.
 */
namespace Selratia.ScientificEngine.WebAPI.Contracts;

public record SampleFitDto
{
	public required Guid SampleId { get; init; }
	public required List<MeasurementFitDto> Measurements { get; init; }
}
