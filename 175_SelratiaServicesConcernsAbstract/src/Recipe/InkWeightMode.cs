namespace Selratia.Services.Concerns.Abstractions.DTOs.Recipe;

/// <summary>
/// Represents the mode of ink weight measurement.
/// </summary>
public enum InkWeightMode
{
    /// <summary>
    /// Absolute weight measurement, including all components of the recipe.
    /// </summary>
    AbsoluteTotal = 1,

    /// <summary>
    /// Absolute weight measurement, including only the ink components, excluding other additives or solvents.
    /// </summary>
    AbsoluteInks,
}
