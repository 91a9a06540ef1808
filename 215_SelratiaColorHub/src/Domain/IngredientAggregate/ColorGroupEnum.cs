/*
 * Ingredient color groups; None is 0 and the colors run from 1 to 9.
 */
namespace Selratia.ColorHub.Domain.IngredientAggregate;

public enum ColorGroupEnum
{
    None = 0,
    Yellow,
    Orange,
    Brown,
    Red,
    Purple,
    Blue,
    Green,
    Black,
    White
}
