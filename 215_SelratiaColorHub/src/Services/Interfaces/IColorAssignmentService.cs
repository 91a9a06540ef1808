/*
 * Contract for color assignments, which link recipes to colors per product. It covers creating,
 * updating, unassigning and searching them, reading pool recipes with their deltas, and
 * recalculating them for illuminant-observer choices.
 */
namespace Selratia.ColorHub.Services.Interfaces;

using System.Collections.Generic;
using System.Threading.Tasks;
using Domain.AssignmentAggregate;
using Domain.ColorAggregate;
using Domain.RecipeAggregate;
using Tuples;
using ColorHub.Dtos;
using ColorHub.Abstractions.Dtos;
using ColorHub.Domain.Search;

public interface IColorAssignmentService
{
  Task<IDictionary<Guid, ColorAssignment>> GetRecipeAssignments(Guid productId, IList<Guid> colorIds);
  Task<IList<ColorAssignment>> Create(ColorAssignmentCreation colorAssignmentCreation);
  /// <summary>
  /// Returns one pool recipe with its delta for a single product and color pair.
  /// </summary>
  Task<PoolRecipeWithDelta> GetPoolRecipe(Guid productId, Guid colorId);
  Task<IList<ColorShadeAssignmentDto>> GetAssignedRecipesByShadeId(Guid shadeId);
  Task<IList<ColorShadeAssignmentDto>> GetAssignedRecipesFromColors(Guid productId, List<Guid> colorIds);
  Task<IList<ColorAssignment>> GetAllAssignmentsPerProducts(List<Guid> productsId);
  Task<IList<ColorAssignment>> UnAssignRecipes(Guid productId, Dictionary<Guid, Guid> colorsRecipesDict);
  Task<ColorAssignment> Update(Guid assignmentId, ColorAssignmentUpdateRecipeDto recipeUpdateDto);
  /// <summary>
  /// Unlike GetPoolRecipe, this yields a list of pool recipes, found through one assignment id.
  /// </summary>
  Task<IList<PoolRecipeWithDelta>> GetUpdate(Guid assignmentId);
  Task<PoolRecipeWithDeltaAndProductInfo> GetRecipeAndProductInfo(Guid colorId);
  Task<IList<ColorAssignmentDto>> Search(ColorAssignmentSearchFilter colorAssignmentSearchFilter);
  Task<IList<ColorAssignment>> GetAssignments(Guid productId, ISet<Guid> recipeIds);
  /// <summary>
  /// Takes a default value and two indexed values, the same three that IPosSettingsService exposes
  /// through its illuminant-observer getters.
  /// </summary>
  Task RecalculateAssignmentsForIlluminantObserver(IlluminantObserverEnum defaultIlluminantObserver, IlluminantObserverEnum index1IlluminantObserver, IlluminantObserverEnum index2IlluminantObserver);
}
