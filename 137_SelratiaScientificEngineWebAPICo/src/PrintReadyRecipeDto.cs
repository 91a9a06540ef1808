namespace Selratia.ScientificEngine.WebAPI.Contracts;

/// <summary>
/// A ready-mixed recipe.
/// </summary>
/// <param name="IngredientAmounts">The amounts of ingredients in grams.</param>
public record PrintReadyRecipeDto : RecipeDto;
