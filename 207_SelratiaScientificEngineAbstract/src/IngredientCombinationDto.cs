namespace Selratia.ScientificEngine.Abstractions;

/// <summary>Candidate ingredients.</summary>
/// <param name="ingredient_ids">Ingredient IDs to consider for the recipe.</param>
public record IngredientCombinationDto(List<Guid> ingredient_ids);
