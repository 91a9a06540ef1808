/*
 * Reports, for one slot and ingredient set, which ingredient ids are missing and which are in
 * excess.
 */
using System;
using System.Collections.Generic;

namespace Selratia.ScientificEngine.WebAPI.Contracts;

public record OdDraftIngredientInconsistencyDto
{
    public required Guid SlotId { get; init; }
    public required Guid IngredientSetId { get; init; }
    public required IReadOnlyList<Guid> MissingIngredientIds { get; init; }
    public required IReadOnlyList<Guid> ExcessIngredientIds { get; init; }
}
