/*
 * Lists the recipe ids to search color assignments by; it starts as an empty list unless the
 * second constructor replaces it.
 */
namespace Selratia.ColorHub.Abstractions.Dtos;

public class ColorAssignmentSearchDto
{
    public IList<Guid> RecipeIds { get; init; } = new List<Guid>();

    public ColorAssignmentSearchDto()
    {
    }

    public ColorAssignmentSearchDto(IList<Guid> recipeIds)
    {
        RecipeIds = recipeIds;
    }
}
