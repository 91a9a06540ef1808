/*
 * Groups a target color coordinate with a delta E value and a recipe id; all three are read-only
 * after construction.
 */
using Selratia.ColorHub.Domain.ColorAggregate;

namespace Selratia.ColorHub.Infrastructure.Repositories;

public class TargetRecipeIdAssignmentTuple
{
    public TargetRecipeIdAssignmentTuple(ColorCoordinate target, double deltaE, Guid recipeId)
    {
        Target = target;
        DeltaE = deltaE;
        RecipeId = recipeId;
    }

    public ColorCoordinate Target { get; }

    public double DeltaE { get; }

    public Guid RecipeId { get; }
}
