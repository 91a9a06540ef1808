/*
 * Maps an engine predicted recipe into the domain PredictedRecipe, pairing each ingredient amount
 * with the component concentration that shares its guid.
 */
using Selratia.Computation.Matching.Domain;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.Computation.Matching.Extensions;

public static class PredictedRecipeDtoExtension
{
    public static PredictedRecipe ToPredictedRecipe(this PredictedRecipeDto predictedRecipeDto)
    {
        return new PredictedRecipe
        {
            ContrastFit = predictedRecipeDto.contrast_fit?.predicted_contrast.e,
            ColorSpectrumFit = predictedRecipeDto.color_fit.predicted_color_spectrum,
            ContrastSpectrumFit = [],
            Ingredients = predictedRecipeDto.ingredient_amounts.Select(ingredientAmount =>
                    new PredictedRecipe.Ingredient
                    {
                        Oid = ingredientAmount.ingredient_id,
                        Concentration = predictedRecipeDto.component_concentrations
                                            .FirstOrDefault(c => c.guid == ingredientAmount.ingredient_id)?.concentration
                                        ?? throw new ApplicationException(
                                            $"{nameof(predictedRecipeDto.component_concentrations)} doesn't contain a component with oid { ingredientAmount.ingredient_id}."),
                        Amount = ingredientAmount.amount
                    })
                .ToList()
        };
    }
}
