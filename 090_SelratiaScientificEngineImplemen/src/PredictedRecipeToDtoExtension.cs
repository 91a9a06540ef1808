using System.Linq;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal static class PredictedRecipeToDtoExtension
{
    /// <summary>
    /// Converts a native recipe, including its ingredients, concentrations and colour fits, into
    /// one DTO.
    /// </summary>
    public static PredictedRecipeDto ToDto(this ref PredictedRecipe blittableValue)
    {
        return new PredictedRecipeDto
        (
            ingredients : blittableValue.ingredients.ToDto(IngredientAmountToDtoExtension.ToDto).ToList(),
            color : blittableValue.color.ToDto(),
            concentrations : blittableValue.concentrations.ToDto(PredictedComponentConcentrationToDtoExtension.ToDto).ToList(),
            delta_w : blittableValue.delta_w.ToDto(),
            deviation : blittableValue.deviation,
            recipe_code : blittableValue.recipe_code,
            opacity : blittableValue.opacity,
            contrast : blittableValue.contrast.ToDto(),
            color_fits : blittableValue.color_fits.ToDto(ColorFitToDtoExtension.ToDto).ToList()
        );
    }
}
