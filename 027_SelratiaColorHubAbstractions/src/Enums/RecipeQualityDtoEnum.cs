/*
 * Recipe quality; Commit and Reference take the implicit values 2 and 3.
 */
namespace Selratia.ColorHub.Abstractions.Enums;

public enum RecipeQualityDtoEnum
{
    Calculated = 0,
    Engineered = 1,
    Commit, Reference,
}
