/*
 * Input for a correction: color target, chosen correction mode, physical samples, ingredient set
 * and recipe constraints.
 */
namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal struct CorrectionInput
{
    public Target target;
    public CorrectionMode correction_mode;
    public CApiSpan<SePhysicalSample> physical_samples;
    public IngredientSet ingredient_set;
    public RecipeConstraints recipe_constraints;
}
