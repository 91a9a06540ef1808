/*
 * Copies the ids and prefill share of one can component into a CanComponentApiDto, one to one.
 */
using Selratia.ColorHub.ApiExporter.ApiDtos;
using Selratia.ColorHub.Domain.CanAggregate;

namespace Selratia.ColorHub.ApiExporter.Adapters;

public static class CanComponentMapper
{
	/// <summary>
	/// CanApiMapper uses this as the per-item selector for a can's component list.
	/// </summary>
	public static CanComponentApiDto Map(CanComponent canComponent)
    {
        return new(
            canComponent.Id,
            canComponent.BinderId,
            canComponent.IngredientId,
            canComponent.PercentageOfPrefilled
        );
    }
}
