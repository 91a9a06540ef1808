/*
 * Searches recipes by SKU, product id and recipe id; each list starts empty, and its reference is
 * init-only once the object is built.
 */
namespace Selratia.ColorHub.Abstractions.Dtos;

public class PosRecipeSearchDto
{
    public IList<string> Skus { get; init; } = new List<string>();
    public IList<Guid> ProductIds { get; init; } = new List<Guid>();
    public IList<Guid> RecipeIds { get; init; } = new List<Guid>();

    public PosRecipeSearchDto()
    {
    }

    public PosRecipeSearchDto(List<string> skus, List<Guid> productIds, List<Guid> recipeIds)
    {
        Skus = skus;
        ProductIds = productIds;
        RecipeIds = recipeIds;
    }
}
