namespace Selratia.Domain.Constants;

/// <summary>
/// Defines the various modes in which the input data of the manual recipe calculation can be entered.
/// </summary>
public enum MANUAL_RECIPE_INPUT_MODE
{
    /// <summary>
    /// Ingredient Amounts taken from a physical sample
    /// </summary>
    PHYSICAL_SAMPLE_INK = 0,

    /// <summary>
    /// Particular Ingredient Amounts as available in the editor -> manual calculation
    /// </summary>
    MANUAL_CALCULATION = 1,

    /// <summary>
    /// Manual buttons in the editor allow to increase some ingredient by 10%
    /// </summary>
    MANUAL_CORRECTION = 2,
    // used by 044_SelratiaComputationMatching
    Solids, Batch,
}
