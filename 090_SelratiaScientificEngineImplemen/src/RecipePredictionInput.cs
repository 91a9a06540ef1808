/*
 * Prediction input. Unlike RecipeCalculationInput, ingredient_set comes before
 * target_ingredient_amount here, and that order must match native code.
 */
using System.Runtime.InteropServices;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

[StructLayout(LayoutKind.Sequential)]
internal struct RecipePredictionInput
{
    public CApiSpan<RecipeIngredients> recipes;
    public Target target;
    public IngredientSet ingredient_set;
    public AbsoluteValueConstraint target_ingredient_amount;
    public RecipeConstraints recipe_constraints;
}
