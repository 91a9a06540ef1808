/*
 * Request naming one ingredient set, one spectrum condition filter and the substrate regions to
 * check.
 */
namespace Selratia.ScientificEngine.WebAPI.Contracts;

public record OdCollisionCheckRequestDto
{
    public required Guid IngredientSetId { get; init; }
    public required List<Guid> SubstrateRegionIds { get; init; }
    public required Guid SpectrumConditionFilterId { get; init; }
}
