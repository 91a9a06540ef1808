namespace Selratia.ScientificEngine.Abstractions;

/// <summary>Predicted recipe.</summary>
/// <param name="ingredient_amounts">Ingredients and amounts used.</param>
/// <param name="component_concentrations">Component concentrations.</param>
/// <param name="color_fit">Fit of the system to the target color.</param>
/// <param name="contrast_fit">Fit of the system to the target contrast.</param>
/// <param name="residual">Weighted residual between the recipe and the target.</param>
public record PredictedRecipeDto(
    List<IngredientAmountDto> ingredient_amounts,
    List<PredictedComponentConcentrationDto> component_concentrations,
    ColorFitDto color_fit,
    ContrastFitDto contrast_fit,
    double residual);
