/*
 * Bundles the outcome of a recipe import: the imported recipes with their target coordinates, the
 * error messages, and a Guid-to-Guid dictionary. The constructor's dict argument is exposed as
 * RecipeToStandardSampleDict.
 */
using Selratia.ColorHub.Domain.AssignmentAggregate;
using Selratia.ColorHub.Domain.CanAggregate;
using Selratia.ColorHub.Domain.RecipeAggregate;
using Selratia.ColorHub.Domain.ShadeAggregate;

namespace Selratia.ColorHub.DomainEx;

public class RecipeImportResult(IList<PoolRecipeDetailsWithTargetCoordinates> recipes, IList<string> errors, IDictionary<Guid, Guid> dict)
{
    public IList<PoolRecipeDetailsWithTargetCoordinates> Recipes { get; set; } = recipes;
    public IDictionary<Guid, Guid> RecipeToStandardSampleDict { get; set; } = dict;
    public IList<string> Errors { get; set; } = errors;
}
