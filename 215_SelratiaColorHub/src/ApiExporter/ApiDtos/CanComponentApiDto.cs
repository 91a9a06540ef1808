/*
 * Read-only export record for one can component: its id, binder and ingredient ids, and its share
 * of the prefilled amount.
 */
namespace Selratia.ColorHub.ApiExporter.ApiDtos;

public class CanComponentApiDto
{
	public CanComponentApiDto(Guid id, Guid binderId, Guid ingredientId, double percentageOfPrefilled)
	{
		Id = id;
		BinderId = binderId;
		IngredientId = ingredientId;
		PercentageOfPrefilled = percentageOfPrefilled;
	}

	public Guid Id { get; }
	public Guid BinderId { get; }
	public Guid IngredientId { get; }
	public double PercentageOfPrefilled { get; }
}
