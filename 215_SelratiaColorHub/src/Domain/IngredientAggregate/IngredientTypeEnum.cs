/*
 * Ingredient kinds, numbered implicitly from Binder = 1 through TechBinder = 8.
 */
namespace Selratia.ColorHub.Domain.IngredientAggregate;

public enum IngredientTypeEnum
{
    Binder = 1,
    Colorant,
    Additive,
    Effectpigment,
    Leftover,
    Solvent,
    Hardener,
    TechBinder
}
