namespace Selratia.Domain.Constants;

public enum RECIPE_WIZARD_MODE
{
    /// <summary>
    /// NEW_RECIPE is the default.
    /// </summary>
    NEW_RECIPE,
    NEW_TEMPLATE,
    CORRECT_RECIPE,
    EDIT_TEMPLATE,
    // used by 044_SelratiaComputationMatching
    NORMAL, MATCHING, RECIPE, MixingRecipeCorrection,
    NONE, // used by 197_Selratia
    DEFAULT, // used by 073_C5
}
