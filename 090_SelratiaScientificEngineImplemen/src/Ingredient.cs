/*
 * Ingredient id with the component concentrations that make it up.
 */
namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal struct Ingredient
{
    public nuint id;
    public CApiSpan<ComponentConcentration> component_concentrations;
}
