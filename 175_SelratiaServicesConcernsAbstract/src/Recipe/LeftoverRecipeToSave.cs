/*
 * A leftover to save: its spectral data and its ingredient quantities.
 */
namespace Selratia.Services.Concerns.Abstractions.DTOs.Recipe;

public record LeftoverRecipeToSave(InkSpectralDataDto SpectralData, LeftoverRecipeIngredientToSave[] Ingredients);
