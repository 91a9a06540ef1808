/*
 * Recipe calculation input: ingredient combinations, target, target ingredient amount, ingredient
 * set and constraints, all nested inline in native field order.
 */
using System.Runtime.InteropServices;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

[StructLayout(LayoutKind.Sequential)]
internal struct RecipeCalculationInput
{
    public CApiSpan<IngredientCombination> ingredient_combinations;
    public Target target;
    public AbsoluteValueConstraint target_ingredient_amount;
    public IngredientSet ingredient_set;
    public RecipeConstraints recipe_constraints;
}
