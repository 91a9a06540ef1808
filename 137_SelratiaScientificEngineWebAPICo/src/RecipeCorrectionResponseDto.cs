/*
 * Immutable response record tying a web matching job id to its recipe result, substrate, target
 * colour and physical sample, all required.
 */
using System;

namespace Selratia.ScientificEngine.WebAPI.Contracts;

public record RecipeCorrectionResponseDto
{
    public required Guid WebMatchingJobOid { get; init; }
    public required RecipeResultDto Result { get; init; }
    public required SubstrateReferenceDto Substrate { get; init; }
    public required TargetColorDto TargetColor { get; init; }
    public required PhysicalSampleDto PhysicalSample { get; init; }
}
