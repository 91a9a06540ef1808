/*
 * Minimal reference to a colliding slot, its id plus name.
 */
namespace Selratia.ScientificEngine.WebAPI.Contracts;

public record OdCollidingSlotRefDto
{
    public required Guid SlotId { get; init; }

    public required string Name { get; init; }
}
