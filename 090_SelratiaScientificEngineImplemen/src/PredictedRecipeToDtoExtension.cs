/*
 * Converts a predicted recipe into its DTO, turning its spans into lists and resolving the
 * optional contrast fit.
 */
using System.Linq;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal static class PredictedRecipeToDtoExtension
{
    /// <summary>
    /// ingredient_amounts and component_concentrations are copied into new Lists; contrast_fit is
    /// an address, where zero means no contrast fit and gives null, and any other value is read as
    /// a ContrastFit and converted.
    /// </summary>
    public static unsafe PredictedRecipeDto ToDto(this ref PredictedRecipe blittableValue)
    {
        return new PredictedRecipeDto
        (
            ingredient_amounts : blittableValue.ingredient_amounts.ToDto(IngredientAmountToDtoExtension.ToDto).ToList(),
            component_concentrations : blittableValue.component_concentrations.ToDto(PredictedComponentConcentrationToDtoExtension.ToDto).ToList(),
            color_fit : blittableValue.color_fit.ToDto(),
            contrast_fit : blittableValue.contrast_fit == nuint.Zero ? null : (*(ContrastFit*)blittableValue.contrast_fit).ToDto(),
            residual : blittableValue.residual
        );
    }
}
