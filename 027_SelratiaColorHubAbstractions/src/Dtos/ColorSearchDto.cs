/*
 * Holds search criteria for colors by recipe and by shade, each given both as SKUs and as ids;
 * every list starts empty.
 */
namespace Selratia.ColorHub.Abstractions.Dtos;

public class ColorSearchDto
{
    public IList<string> RecipeSkus { get; set; } = new List<string>();
    public IList<string> ShadeSkus { get; set; } = new List<string>();
    public IList<Guid> RecipeIds { get; set; } = new List<Guid>();
    public IList<Guid> ShadeIds { get; set; } = new List<Guid>();

    public ColorSearchDto()
    {
    }

    /// <summary>
    /// The argument order is recipe SKUs, recipe ids, shade SKUs, shade ids, which differs from the
    /// property order above.
    /// </summary>
    public ColorSearchDto(IList<string> recipeSkus, IList<Guid> recipeIds, IList<string> shadeSkus, IList<Guid> shadeIds)
    {
        RecipeSkus = recipeSkus;
        RecipeIds = recipeIds;
        ShadeSkus = shadeSkus;
        ShadeIds = shadeIds;
    }
}
