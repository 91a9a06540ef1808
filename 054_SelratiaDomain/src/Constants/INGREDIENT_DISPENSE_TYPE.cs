/*
 * Three dispense choices for an ingredient, implicitly numbered 0 to 2.
 */
namespace Selratia.Domain.Constants;

public enum INGREDIENT_DISPENSE_TYPE
{
    AUTOMATICALLY_DISPENSE,
    CANNOT_DISPENSE,
    MANUALLY_DISPENSE,
}
