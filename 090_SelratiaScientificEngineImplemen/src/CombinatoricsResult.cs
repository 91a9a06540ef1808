/*
 * Predicted recipes from combinatorics, alongside the combinations that failed, each with its
 * message.
 */
namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal struct CombinatoricsResult
{
    public CApiSpan<PredictedRecipe> predicted_recipes;
    public CApiSpan<FailedCombination> failed_combinations;
}
