namespace Selratia.Domain.Constants;

/// <summary>
/// What color source is being used for the calculation
/// </summary>
public enum RecipeCalcSourceSelection
{
    /// <summary>
    /// UseCombinatorics is the default value.
    /// </summary>
    UseCombinatorics,
    UseSearch,
    UseSearchCorrect
}
