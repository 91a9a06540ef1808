/*
 * Ingredient constraint kinds numbered 0 to 10; NONE is 0, Scaled 10.
 */
namespace Selratia.Domain.Constants;

public enum SE_INGREDIENT_CONSTRAINT
{
    NONE,
    FIXED_SINGLE,
    RATIO_OF_TWO,
    SUM_OF_TWO,
    SUM_OF_GROUP,
    LOWER_UPPER_OF_GROUP,
    MULTIPLE_ATTACHMENT,
    FixToBinderRel, Parent, FixRel, Scaled,
}
