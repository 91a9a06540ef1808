/*
 * Lists the distinct ingredient source ids that a recipe's components use but the known set lacks,
 * in first-seen order; an empty list means all are known.
 */
using Selratia.ColorHub.Abstractions.Dtos.FromColibriDtos;

namespace Selratia.ColorHub.Services;

public static class IngredientAvailability
{
    public static IReadOnlyList<Guid> FindMissingSourceIds(
        FromColibriRecipeDto recipe,
        ICollection<Guid> knownIngredientSourceIds)
    {
        return recipe.Components
            .Select(component => component.IngredientSourceOid)
            .Where(sourceOid => !knownIngredientSourceIds.Contains(sourceOid))
            .Distinct()
            .ToList();
    }
}
