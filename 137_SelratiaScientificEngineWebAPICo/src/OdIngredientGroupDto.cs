/*
 * Holds a group of ingredient ids together with a list of slot ids.
 */
using System;
using System.Collections.Generic;

namespace Selratia.ScientificEngine.WebAPI.Contracts;

public record OdIngredientGroupDto
{
    public required IReadOnlyList<Guid> IngredientIds { get; init; }
    public required IReadOnlyList<Guid> SlotIds { get; init; }
}
