namespace Selratia.Domain.Constants;


/// <summary>
/// Enum for the recipe calculation status
/// </summary>
public enum RecipeCalcStatusEnum
{
    /// <summary>
    /// Unknown 0 is the default, so an unset status is never Ok.
    /// </summary>
    Unknown,
    Ok,

    /// <summary>
    /// No recipe found for the given color and ingredients
    /// </summary>
    NoRecipeFound,

    /// <summary>
    /// An error occurred during the recipe calculation
    /// </summary>
    Error,
}
