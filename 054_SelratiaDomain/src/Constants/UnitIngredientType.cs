/*
 * Ingredient kinds with fixed numeric values; Default and Sum are negative.
 */
namespace Selratia.Domain.Constants
{
    public enum UnitIngredientType
    {
        Default = -2,
        Sum = -1,
        Binder = 1,
        White = 9,
        AllOthers = 2
    }
}
