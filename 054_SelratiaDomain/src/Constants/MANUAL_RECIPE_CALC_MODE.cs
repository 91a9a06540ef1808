namespace Selratia.Domain.Constants;

/// <summary>
/// Defines the various modes in which the recipe calculation can be performed.
/// </summary>
public enum MANUAL_RECIPE_CALC_MODE
{
    /// <summary>
    /// Calculation via Recipe from the parent sample
    /// </summary>
    RECIPE = 0,

    /// <summary>
    /// Calculation via Spectrum
    /// </summary>
    SPECTRUM = 1,

    /// <summary>
    /// Calculation via Thickness
    /// </summary>
    THICKNESS = 2,

    /// <summary>
    /// Calculation via Correction
    /// </summary>
    CORRECTION = 3,
    COMPLETE,
    CORRECT_RECIPE_WITH_ORIGINAL_COMPONENTS, Calculate, SIMPLE_CLICK, TARGET_CHANGED,
}
