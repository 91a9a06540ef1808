/*
 * Pairs a recipe with its ingredient list, and in the derived type also with the target colour's
 * coordinates; all are stored by reference and cannot be reassigned after construction.
 */
using System.Collections.Generic;
using Selratia.ColorHub.Domain.ColorAggregate;
using Selratia.ColorHub.Domain.IngredientAggregate;

namespace Selratia.ColorHub.Domain.RecipeAggregate;

public class PoolRecipeDetails
{
    public PoolRecipeDetails(PoolRecipe recipe, IList<Ingredient> ingredients)
    {
        Recipe = recipe;
        Ingredients = ingredients; 
    }

    public PoolRecipe Recipe { get; }
    public IList<Ingredient> Ingredients { get; }
}

public class PoolRecipeDetailsWithTargetCoordinates : PoolRecipeDetails
{
    public PoolRecipeDetailsWithTargetCoordinates(PoolRecipe recipe, IList<Ingredient> ingredients, IList<ColorCoordinate> targetCoordinates)
        : base(recipe, ingredients)
    {
        TargetCoordinates = targetCoordinates;
    }

    public IList<ColorCoordinate> TargetCoordinates { get; }
}
