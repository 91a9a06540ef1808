/*
 * One ingredient id and its amount.
 */
namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal struct IngredientAmount
{
    public nuint ingredient_id;
    public double amount;
}
