/*
 * Searches products by recipe SKUs and a name; the parameterless constructor starts both empty,
 * and both are init-only.
 */
namespace Selratia.ColorHub.Abstractions.Dtos;

public class PosProductSearchDto
{
    public PosProductSearchDto() : this([], string.Empty)
    {
    }

    public PosProductSearchDto(List<string> recipeSkus, string name)
    {
        RecipeSkus = recipeSkus;
        Name = name;
    }

    public List<string> RecipeSkus { get; init; }
    public string Name { get; init; }
}
