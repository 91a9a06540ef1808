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
    Solids, Batch,
    ABSOLUTE_WEIGHT, BATCH_CORRECTION, ButtonFormulation, ByFormulation, CMYKLCPAST_SOLID, COLORANTS_FROM_CORRECTION_TABLE, FIRSTSHOT, FORMULATION_MODE, HG, LAB, MANUAL_INPUT, MATCH, NONE, NORMAL, PROD, RECIPE_INPUT_MODE, RECIPE_WITH_BINDER_WITHDRAWAL_DEFINITION, REFORMULATION_BASED_ON_SAVED_RECIPE, Recipe, RecipeList, SELECTED_BINDERS, SOLID_RECIPE_ENTRY, SOLID_SPECTRUM_ENTRY, UsedColorants,
}
