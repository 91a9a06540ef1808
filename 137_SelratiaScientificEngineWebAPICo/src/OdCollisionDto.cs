/*
 * One substrate region's collision, with its geometry, the reason, and the list of slots it
 * collides with.
 */
using Selratia.ScientificEngine.WebAPI.Contracts;

namespace Selratia.ScientificEngine.WebAPI.Contracts;

public record OdCollisionDto
{
    public required Guid SubstrateRegionId { get; init; }

    public required Geometry Geometry { get; init; }

    public required OdCollisionReason Reason { get; init; }

    public required List<OdCollidingSlotRefDto> CollidingSlots { get; init; }
}
