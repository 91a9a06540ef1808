namespace Selratia.Domain.Constants;

/// <summary>
/// Describes which recipe has to be taken into account in the computation.
/// </summary>
public enum SolidRecipePropertyName
{
    /// <summary>
    /// Init is -1, so PasteInkAmount starts at 0 and the following members count up from there.
    /// </summary>
    Init = -1,

    /// <summary>
    /// The amount of paste ink in the recipe. 
    /// </summary>
    PasteInkAmount,

    /// <summary>
    /// The amount of a pigment in the recipe.
    /// </summary>
    HeavyInkAmount,

    /// <summary>
    /// The amount of a Print Ready ink.
    /// </summary>
    PrInkAmount,

    /// <summary>
    /// The concentration of the formulation (CF).
    /// </summary>
    FormulationConcentration,

    /// <summary>
    /// The concentration of the formulation 1 (CF1).
    /// </summary>
    FormulationConcentration1,

    /// <summary>
    /// The paste ink amount in addition to the existing amount.
    /// </summary>
    PasteInkAddition,

    /// <summary>
    /// The heavy ink amount in addition to the existing amount.
    /// </summary>
    HeavyInkAddition,

    /// <summary>
    /// The print ready ink amount in addition to the existing amount.
    /// </summary>
    PrInkAddition,

    /// <summary>
    /// The amount of the paste ink in milligram.
    /// </summary>
    Concentration,
}
