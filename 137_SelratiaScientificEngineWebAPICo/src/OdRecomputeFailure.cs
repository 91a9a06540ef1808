/*
 * One slot whose recompute failed, with its name, ingredient set and a reason text.
 */
namespace Selratia.ScientificEngine.WebAPI.Contracts;

public record OdRecomputeFailure
{
    public required Guid SlotId { get; init; }
    public required string SlotName { get; init; }
    public required Guid IngredientSetOid { get; init; }
    public required string Reason { get; init; }
}
