/*
 * One recipe's ingredient amounts as a single span for native interop.
 */
using System.Runtime.InteropServices;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

[StructLayout(LayoutKind.Sequential)]
internal struct RecipeIngredients
{
    public CApiSpan<IngredientAmount> ingredient_amounts;
}
