/*
 * Span of PredictedRecipe values, delivered through RegisterRecipePredictionResultDtoCallback.
 */
using System.Runtime.InteropServices;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

[StructLayout(LayoutKind.Sequential)]
internal struct RecipePredictionResult
{
    public CApiSpan<PredictedRecipe> predicted_recipes;
}
