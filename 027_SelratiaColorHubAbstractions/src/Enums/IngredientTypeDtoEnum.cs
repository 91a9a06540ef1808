/*
 * Ingredient kinds start at 1, so the default value 0 has no named member.
 */
namespace Selratia.ColorHub.Abstractions.Enums;

public enum IngredientTypeDtoEnum
{
    Binder = 1,
    Colorant = 2,
    Additive = 3,
    Effectpigment = 4,
    Leftover = 5,
    Solvent = 6,
    Hardener = 7,
    TechBinder = 8,
}
