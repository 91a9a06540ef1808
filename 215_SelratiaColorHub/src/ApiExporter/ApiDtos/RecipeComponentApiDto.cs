/*
 * Read-only export record for one recipe line: the ingredient by id and SKU, its amount, its
 * position in sequence and its density.
 */
namespace Selratia.ColorHub.ApiExporter.ApiDtos;

public class RecipeComponentApiDto
{
	/// <summary>
	/// Density is passed after sequence, so positional callers must keep that order.
	/// </summary>
	public RecipeComponentApiDto(Guid id, Guid ingredientId, string ingredientSku, double amount, int sequence, double density)
	{
		Id = id;
		IngredientId = ingredientId;
		IngredientSku = ingredientSku;
		Amount = amount;
		Density = density;
		Sequence = sequence;
	}

	public Guid Id { get; }
	public Guid IngredientId { get; }
	public string IngredientSku { get; }
	public int Sequence { get; }
	public double Amount { get; }
	public double Density { get; }
}
