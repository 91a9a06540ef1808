namespace Selratia.ScientificEngine.WebAPI.Contracts;

/// <summary>
/// A simple recipe. It is characterized by its viscosity and whether the ingredient amounts are in parts or percent.
/// </summary>
/// <param name="IngredientAmounts">
/// The amounts of each ingredient. The amount may be percent or parts, depending on
/// <see cref="AmountType"/>.
/// </param>
/// <param name="Viscosity">The viscosity of the recipe.</param>
/// <param name="AmountType">Whether the ingredient amounts are defined in parts per ink or percent of ink.</param>
public record BasicRecipeDto : RecipeDto
{
    public required ViscosityDto Viscosity { get; init; }

    /// <summary>
    /// Decides how IngredientAmounts are read, as parts or as percent, so changing it changes every
    /// amount's meaning.
    /// </summary>
    public required AmountType AmountType { get; init; }
}
