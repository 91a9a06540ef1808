/*
 * Pairs an ingredient id with its sample count; both must be set.
 */
using System;

namespace Selratia.ScientificEngine.WebAPI.Contracts;

public record IngredientSampleCountDto
{
    public required Guid IngredientId { get; init; }
    public required int SampleCount { get; init; }
}
