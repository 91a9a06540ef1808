/*
 * Response for a recipe calculation: the job's Guid and its list of recipe results.
 */
using System;
using System.Collections.Generic;

namespace Selratia.ScientificEngine.WebAPI.Contracts;

public record RecipeCalculationResponseDto
{
    public required Guid WebMatchingJobOid { get; init; }
    public required IList<RecipeResultDto> Results { get; init; }
}
