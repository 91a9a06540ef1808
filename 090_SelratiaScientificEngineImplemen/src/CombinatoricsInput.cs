/*
 * Bundles what one combinatorics run takes: its config, the color target, a target ingredient
 * amount constraint, the ingredient set and the recipe constraints.
 */
namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal struct CombinatoricsInput
{
    public CombinatoricsConfig config;
    public Target target;
    public AbsoluteValueConstraint target_ingredient_amount;
    public IngredientSet ingredient_set;
    public RecipeConstraints recipe_constraints;
}
