/*
 * One recipe line: an ingredient source oid, an amount and a Sequence position, all fixed at
 * construction.
 */
namespace Selratia.ColorHub.Abstractions.Dtos.FromColibriDtos;

public class FromColibriRecipeComponentDto(Guid ingredientSourceOid, double amount, int sequence)
{
    public Guid IngredientSourceOid { get; } = ingredientSourceOid;
    public double Amount { get; } = amount;
    public int Sequence { get; } = sequence;
}
