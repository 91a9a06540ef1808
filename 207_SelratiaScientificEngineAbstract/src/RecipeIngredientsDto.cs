using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Selratia.ScientificEngine.Abstractions
{
    /// <summary>
    /// Represents the set of ingredients and their respective 
    /// concentration for a recipe in a prediction request.
    /// </summary>
    /// <since>1.2.0</since>
    /// <param name="ingredient_amounts">The concentration of each ingredient.</param>
    public record RecipeIngredientsDto(
      List<IngredientAmountDto> ingredient_amounts
  ) { }
}
