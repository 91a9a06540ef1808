namespace Selratia.ScientificEngine.WebAPI.Contracts;

/// <summary>
/// DTO for combinatorics configuration used to generate ingredient combinations.
/// </summary>
public record CombinatoricsConfigDto
{
  /// <summary>
  /// Gets ingredients that must always be included in combinations.
  /// </summary>
  public required List<Guid> MandatoryIngredients { get; init; }

  /// <summary>
  /// Gets ingredients that can be selected for combinations.
  /// </summary>
  public required List<Guid> SelectedIngredients { get; init; }

  /// <summary>
  /// Gets ingredient combinations that should be excluded from generation.
  /// </summary>
  public List<IngredientsCombinationDto> ExcludedIngredientCombinations { get; init; } = [];
}
