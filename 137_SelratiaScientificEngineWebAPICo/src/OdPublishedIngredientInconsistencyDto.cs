/*
 * Lists, for one ingredient set, the groups of ingredient and slot ids reported for it.
 */
using System;
using System.Collections.Generic;

namespace Selratia.ScientificEngine.WebAPI.Contracts;

public record OdPublishedIngredientInconsistencyDto
{
    public required Guid IngredientSetId { get; init; }
    public required IReadOnlyList<OdIngredientGroupDto> Groups { get; init; }
}
