/*
 * Recipe quality. Calculated is 0 and therefore the default; Engineered is 1.
 */
namespace Selratia.ColorHub.Domain.RecipeAggregate;

public enum RecipeQualityEnum
{
    Calculated = 0,
    Engineered
}
