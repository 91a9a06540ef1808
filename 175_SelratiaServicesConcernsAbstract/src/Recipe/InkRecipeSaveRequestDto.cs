/*
 * Asks to save an ink recipe result into a folder, together with its colorant set, formulation
 * parameters and an optional substrate.
 */
using System.Diagnostics.CodeAnalysis;

namespace Selratia.Services.Concerns.Abstractions.DTOs.Recipe;

public record InkRecipeSaveRequestDto
{
  public required InkRecipeDto Result { get; init; }
  public Guid? SubstrateId { get; init; }
  public SubstrateDto? Substrate { get; init; }
  public required Guid ColorantSetId { get; init; }
  public required Guid FolderId { get; init; }
  public required InkFormulationParametersDto FormulationParameters { get; init; }
  /// <summary>
  /// Starts as an empty list, so callers may leave out custom properties.
  /// </summary>
  public IList<CustomPropertyValueDto> RecipeCustomProperties { get; init; } = new List<CustomPropertyValueDto>();
}
