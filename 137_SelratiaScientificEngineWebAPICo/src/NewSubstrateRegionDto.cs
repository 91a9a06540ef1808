/*
 * Describes a new substrate region; callers must set both its role and its ink substrate type.
 */
using System.Diagnostics.CodeAnalysis;

namespace Selratia.ScientificEngine.WebAPI.Contracts;

public record NewSubstrateRegionDto
{
    public required SubstrateRegionRole Role { get; init; }

    public required InkSubstrateType Type { get; init; }
}
