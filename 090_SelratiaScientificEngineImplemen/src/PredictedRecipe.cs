/*
 * One predicted recipe: ingredient amounts, per-component concentrations, a color fit, a
 * pointer-sized contrast_fit and a residual, in native order.
 */
using System.Runtime.InteropServices;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

[StructLayout(LayoutKind.Sequential)]
internal struct PredictedRecipe
{
    public CApiSpan<IngredientAmount> ingredient_amounts;
    public CApiSpan<PredictedComponentConcentration> component_concentrations;
    public ColorFit color_fit;
    public nuint contrast_fit;
    public double residual;
}
