/*
 * Selects thickness definitions by identifier, with flags adding value or opaque samples.
 */
#nullable disable

namespace Selratia.ScientificEngine.WebAPI.Contracts;

public record ThicknessSelectionDto
{
    public required HashSet<Guid> DefinitionIds { get; init; }
    public bool IncludeValueSamples { get; init; }
    public bool IncludeOpaqueSamples { get; init; }
}
