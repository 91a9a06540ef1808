/*
 * Refinement filter: a deduplicated set of substrate region ids, a thickness selection, tags to
 * exclude and, optionally, tags to include.
 */
using System;
using System.Collections.Generic;

namespace Selratia.ScientificEngine.WebAPI.Contracts;

public record RefinementParametersDto
{
    public required HashSet<Guid> SubstrateRegionIds { get; init; }
    public required ThicknessSelectionDto Thicknesses { get; init; }
    public HashSet<TagDto>? IncludeTags { get; init; }
    public required HashSet<TagDto> ExcludeTags { get; init; }
}
