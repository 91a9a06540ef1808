/*
 * Holds the result of assigning pool recipes: the assigned recipes with their deltas, and the
 * recipes that were rejected. Both lists are read-only references set once by the constructor.
 */
using Selratia.ColorHub.Domain;
using Selratia.ColorHub.Domain.ColorAggregate;
using Selratia.ColorHub.Domain.IngredientAggregate;

namespace Selratia.ColorHub.Domain.RecipeAggregate
{
    public class RecipeAssignation
    {
        public RecipeAssignation(IList<PoolRecipeWithDelta> assignedRecipes, IList<PoolRecipe> rejectedRecipes)
        {
            AssignedRecipes = assignedRecipes;
            RejectedRecipes = rejectedRecipes;
        }
        public IList<PoolRecipeWithDelta> AssignedRecipes { get; }
        public IList<PoolRecipe> RejectedRecipes { get; }
    }
}
