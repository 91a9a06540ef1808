/*
 * Describes the available ingredients: prediction model, format, components with their units and
 * densities, and ingredients built from component concentrations.
 */
namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal struct IngredientSet
{
    public PredictionModel model;
    public int format;
    public CApiSpan<Component> components;
    public Unit component_unit;
    public Unit ingredient_unit;
    public CApiSpan<double> densities;
    public CApiSpan<Ingredient> ingredients;
}
