/*
 * Wraps the single predicted recipe a correction produces.
 */
namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal struct CorrectionResult
{
    public PredictedRecipe predicted_recipe;
}
