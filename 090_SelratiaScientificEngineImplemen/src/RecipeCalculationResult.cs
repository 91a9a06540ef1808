/*
 * Span of PredictedRecipe values, delivered through RegisterRecipeCalculationResultDtoCallback.
 */
using System.Runtime.InteropServices;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

[StructLayout(LayoutKind.Sequential)]
internal struct RecipeCalculationResult
{
    public CApiSpan<PredictedRecipe> predicted_recipes;
}
