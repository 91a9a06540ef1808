/*
 * Response record holding the draft samples as a list.
 */
namespace Selratia.ScientificEngine.WebAPI.Contracts;

public record FilteredSamplesResponseDto
{
    public required List<DraftSampleDto> Samples { get; init; }
}
