/*
 * Immutable record of ingredient amounts, identified by Id, with one amount type for the list.
 */
namespace Selratia.ScientificEngine.WebAPI.Contracts;

public record LeftoverDto
{
    public required Guid Id { get; init; }
    public required AmountType IngredientsAmountType { get; init; }
    public required List<PhysicalIngredientAmountDto> Ingredients { get; init; }
}
