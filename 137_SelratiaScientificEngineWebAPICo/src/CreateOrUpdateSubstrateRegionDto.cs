/*
 * Request body holding only a region's ink substrate type, which callers must always set.
 */
using System.Diagnostics.CodeAnalysis;

namespace Selratia.ScientificEngine.WebAPI.Contracts;

public record CreateOrUpdateSubstrateRegionDto
{
    public required InkSubstrateType Type { get; init; }
}
