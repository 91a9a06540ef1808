/*
 * Read-only pairing of a recipe (with its ingredients) and one color assignment, both set when the
 * object is constructed.
 */
using Selratia.ColorHub.Domain.AssignmentAggregate;
using Selratia.ColorHub.Domain.RecipeAggregate;

namespace Selratia.ColorHub.Services
{
    public class PoolRecipeWithColorAssignment(PoolRecipeWithIngredients poolRecipe, ColorAssignment colorAssignment)
    {
        public PoolRecipeWithIngredients PoolRecipe { get; } = poolRecipe;
        public ColorAssignment ColorAssignment { get; } = colorAssignment;
    }
}
