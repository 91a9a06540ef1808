namespace Selratia.Domain.Constants;

/// <summary>
/// Specifies the save mode for tinting recipe.
/// </summary>
public enum TINTING_RECIPE_SAVE_MODE
{
    /// <summary>
    /// MANUAL is the default.
    /// </summary>
    MANUAL,
    AUTO,
    NO_SAVE
}
