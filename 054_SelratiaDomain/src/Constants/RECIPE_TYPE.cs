/*
 * Recipe types; UNKNOWN is 0 and the value 1 has no name.
 */
namespace Selratia.Domain.Constants;

/// <summary>
/// Specifies the type of the recipe
/// </summary>
public enum RECIPE_TYPE
{
    UNKNOWN,

    /// <summary>
    /// Numbering restarts at 2 here, so MASTER becomes 3 and Mix ends at 20.
    /// </summary>
    DEVELOPMENT = 2,
    MASTER,
    PRODUCED,
    QC,
    INPRODUCTION,
    Recipe_Formulation,
    SYSTEM_GENERATED,
    UpdatedRecipe,
    NORMAL, Corrected, RECIPE_CORRECTOR,
    INK_RECIPE, PUMP_AUTO_SHADE_MATCH, RECIPEIMPORT,
    PREDICTED_RECIPE, SpectrumExpress,
    InProductionAndProduced, PRODUCTION, Mix,
}
