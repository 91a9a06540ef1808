/*
 * Response carrying sample fits plus a nullable calculation state ID.
 */
namespace Selratia.ScientificEngine.WebAPI.Contracts;

public record SampleFitsResponseDto
{
	public required List<SampleFitDto> Fits { get; init; }
	public required Guid? CalculationStateId { get; init; }
	/// <summary>
	/// Not required, unlike Fits, so it stays null unless an initializer sets it.
	/// </summary>
	public List<SampleFitDto> PreRefinementFits { get; init; }
}
