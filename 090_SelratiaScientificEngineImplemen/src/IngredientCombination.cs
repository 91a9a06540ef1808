/*
 * Span of ingredient ids forming one combination.
 */
namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal struct IngredientCombination
{
    public CApiSpan<nuint> ingredient_ids;
}
