using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Selratia.ScientificEngine.Abstractions
{
    /// <summary>
    /// Represents the input for prediction.
    /// </summary>
    /// <since>1.2.0</since>
    /// <param name="recipes">The known latent variables and their respective concentration.</param>
    /// <param name="target">The target object (e.g a color), which is to be predicted to obtain the 
    /// respective ingredient concentration. The individual ingredient amounts are unknown.</param>
    /// <param name="ingredient_set">The different ingredients with their
    /// respective level of unit of concentration to be predicted. The 
    /// sum may differ depending on which unit of concentration is used 
    /// as a multiplicator for every ingredient.</param>
    /// <param name="target_ingredient_amount">The target amount of ingredients for prediction.</param>
    /// <param name="recipe_constraints">The constrains for the recipe, i.e. the lower and 
    /// upper bound of individual VOCs and ingredients, and their relationship.</param>
    public record RecipePredictionInputDto(
        List<RecipeIngredientsDto> recipes,
        TargetDto target,
        IngredientSetDto ingredient_set,
        AbsoluteValueConstraintDto target_ingredient_amount,
        RecipeConstraintsDto recipe_constraints
    ) { }
}
