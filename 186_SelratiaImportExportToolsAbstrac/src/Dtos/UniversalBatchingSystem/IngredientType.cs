/*
 * Ingredient kinds with fixed codes 1 to 9; Base continues at 10 and Wax ends at 16, and no name
 * has 0.
 */
namespace Selratia.ImportExportTools.Abstractions.Dtos.UniversalBatchingSystem;

public enum IngredientType
{
    Binder = 1,
    Colorant = 2,
    Additive = 3,
    Effectpigment = 4,
    Leftover = 5,
    Solvent = 6,
    Hardener = 7,
    TechBinder = 8,
    InkmatchLeftover = 9,
    Base, Gloss, Matt, Other, Tint, Water, Wax,
}
