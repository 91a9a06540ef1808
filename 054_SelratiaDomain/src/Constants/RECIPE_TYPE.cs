namespace Selratia.Domain.Constants;

/// <summary>
/// Specifies the type of the recipe
/// </summary>
public enum RECIPE_TYPE
{
    /// <summary>
    /// UNKNOWN is 0; value 1 is never used, and DEVELOPMENT starts at 2.
    /// </summary>
    UNKNOWN,

    DEVELOPMENT = 2,
    MASTER,
    PRODUCED,
    QC,
    INPRODUCTION,
    // used by the factories of 198_SelratiaBiz
    Recipe_Formulation,
    SYSTEM_GENERATED,
    UpdatedRecipe,
    // used by 044_SelratiaComputationMatching
    NORMAL, Corrected, RECIPE_CORRECTOR,
    // used by 132_SelratiaServices
    INK_RECIPE, PUMP_AUTO_SHADE_MATCH, RECIPEIMPORT,
    PREDICTED_RECIPE, SpectrumExpress, // used by 197_Selratia
    InProductionAndProduced, PRODUCTION, Mix, // used by 159_Selratia
}
