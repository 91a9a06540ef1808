/*
 * Mutable struct holding a recipe id and its colour differences. DeltaEcmc is nullable, but the
 * constructor takes a plain double, so a value built through that constructor always has one.
 */
using System;

namespace Selratia.ColorHub.Dtos;

public struct ColorAssignmentUpdateRecipeDto
{
    public Guid RecipeId { get; set; }
    public double DeltaE2000 { get; set; }
    public double DeltaE76 { get; set; }
    public double? DeltaEcmc { get; set; }
    public ColorAssignmentUpdateRecipeDto (Guid recipeId, double deltaE2000, double deltaE76, double deltaEcmc)
    {
        RecipeId = recipeId;
        DeltaE2000 = deltaE2000;
        DeltaE76 = deltaE76;
        DeltaEcmc = deltaEcmc;
    }
}
