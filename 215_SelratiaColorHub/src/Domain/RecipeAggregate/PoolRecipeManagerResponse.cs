/*
 * Two response shapes: one with counts of all, assigned and unassigned recipes plus the ids of
 * recipes lacking an assignment, and one carrying the assigned and unassigned recipes themselves
 * with a total. The primary-constructor parameters only initialise settable properties, so values
 * can change after construction.
 */
using Selratia.ColorHub.Domain.ColorAggregate;
using System;
using System.Collections.Generic;

namespace Selratia.ColorHub.Domain.RecipeAggregate;

public class PoolRecipeManagerCountResponse(int totalCount, int assignedCount, int unassignedCount, List<Guid> recipesWithoutAssignmentIds)
{
    public int TotalCount { get; set; } = totalCount;
    public int AssignedCount { get; set; } = assignedCount;
    public int UnassignedCount { get; set; } = unassignedCount;
    public List<Guid> RecipesWithoutAssignmentIds { get; set; } = recipesWithoutAssignmentIds;
}

public class PoolRecipeManagerResponse(
                                      List<PoolRecipeWithIngredients> assignedRecipes,
                                      List<PoolRecipeWithIngredients> unassignedRecipes,
                                      int totalCount)
{
    public List<PoolRecipeWithIngredients> AssignedRecipes { get; set; } = assignedRecipes;
    public List<PoolRecipeWithIngredients> UnassignedRecipes { get; set; } = unassignedRecipes;
    /// <summary>
    /// Stored as given; it is not derived from the two lists.
    /// </summary>
    public int TotalCount { get; set; } = totalCount;
}
