/*
 * Filters ingredients by a read-only collection of SKUs passed at construction.
 */
namespace Selratia.ColorHub.Abstractions.Dtos;

public class PosIngredientSearchDto(IReadOnlyCollection<string> skus)
{
    public IReadOnlyCollection<string> Skus { get; set; } = skus;
}
