/*
 * Declares the asynchronous contract for pool recipes: finding candidate and closest recipes for
 * colours and collections, loading recipes by id or with ingredients, searching, paging and
 * counting them, creating recipes from imported DTOs with an ingredient map, validating them
 * without saving, deleting them, updating SKUs and versions, and recalculating them for an
 * illuminant-observer setting. Every member returns a Task, so callers await each call.
 */
using Selratia.ColorHub.Abstractions.Dtos.FromColibriDtos;
using Selratia.ColorHub.Domain.ColorAggregate;
using Selratia.ColorHub.Domain.RecipeAggregate;
using Selratia.ColorHub.Domain.Search;
using Selratia.ColorHub.DomainEx;
using Selratia.ColorHub.DomainEx.Enums;
using Selratia.ColorHub.Tuples;

namespace Selratia.ColorHub.Services.Interfaces;

public interface IRecipeService
{
    /// <summary>
    /// deltaE is the only numeric input, and each result comes back as a PoolRecipeWithDelta rather
    /// than a bare PoolRecipe.
    /// </summary>
    Task<IList<PoolRecipeWithDelta>> GetAllRecipesCandidatesForColor(Guid productId, Guid colorId, double deltaE);

    Task<IList<ColorRecipe>> GetClosestRecipesForCollectionByProductId(
        Guid productId,
        IList<Guid> colorIds);

    Task<IList<PoolRecipe>> GetRecipesById(IList<Guid> ids);

    /// <summary>
    /// The result type is nullable, so callers must check for null before using it.
    /// </summary>
    Task<PoolRecipe?> GetRecipeById(Guid id);

    Task<IList<PoolRecipeWithIngredients>> GetAllRecipesWithIngredients();

    Task<PoolRecipeManagerResponse> GetAssignedAndUnassignedPoolRecipes();

    Task<IList<PoolRecipeWithIngredients>> SearchRecipes(RecipeSearchFilter recipeSearchFilter);

    Task<IList<PoolRecipeDetails>> GetRecipesDetailsById(IList<Guid> ids);

    Task<IList<RecipeCollectionShade>> GetPoolRecipeAssignmentDetails(Guid recipeId);

    Task<IList<PoolRecipe>> GetAllRecipes();

    Task<PoolRecipeManagerCountResponse> GetCountRecipes();

    Task<int> GetCountRecipesBySearch(
        string name,
        RecipeSearchAssignmentEnum recipeSearchAssignment,
        IList<Guid> recipesWithoutAssignmentIds);

    /// <summary>
    /// This overload keeps the PoolRecipeWithDelta type it is given, while the one below turns
    /// plain PoolRecipe items into PoolRecipeWithIngredients.
    /// </summary>
    Task<IList<PoolRecipeWithDelta>> GetRecipesWithIngredients(IList<PoolRecipeWithDelta> poolRecipes);

    Task<IList<PoolRecipeWithIngredients>> GetRecipesWithIngredients(IList<PoolRecipe> recipes);

    Task<CreateRecipesResult> CreateRecipes(IList<FromColibriRecipeDto> dtos, IngredientMap ingredientMap);

    /// <summary>
    /// POS contract JSON validation without persisting.
    /// </summary>
    Task<IReadOnlyList<RecipeValidationFailure>> ValidateRecipesForPush(IList<FromColibriRecipeDto> dtos);

    /// <summary>
    /// Unlike the method that takes a list of colour ids, this one takes a single collection id to
    /// identify the colours.
    /// </summary>
    Task<IList<ColorRecipe>> GetClosestRecipesOfCollectionByProductId(Guid productId, Guid collectionId);

    /// <summary>
    /// nameFilter and sortOrder may be null.
    /// </summary>
    Task<PoolRecipeManagerResponse> GetPagedPoolRecipes(
        string? nameFilter,
        RecipeSearchAssignmentEnum recipeSearchAssignment,
        RecipeSortFieldEnum sortField,
        string? sortOrder,
        int pageNumber,
        int pageSize);

    Task<DeleteRecipeResponse> DeletePoolRecipe(IList<Guid> toList);

    /// <summary>
    /// Returns the same response type as DeletePoolRecipe, which deletes only the ids it is given.
    /// </summary>
    Task<DeleteRecipeResponse> DeleteAllUnassignedPoolRecipes();

    /// <summary>
    /// Finds the optimal, best rated and highest version pool recipes to a given color and source product.
    /// </summary>
    Task<IList<PoolRecipeWithDelta>> GetLatestVersion(
        Guid sourceId,
        IList<ColorCoordinate> targets,
        IList<Guid> ingredientIds);

    /// <summary>
    /// updates the skuId of a shade; Also creates a new version if the recipe is used in shadeBySource
    /// </summary>
    Task<PoolRecipe> UpdateRecipe(Guid id, string newSku);

    /// <summary>
    /// ct has a default value, so callers may omit it, and it is the only cancellation token among
    /// these members.
    /// </summary>
    Task UpdateForwardedRecipes(IList<RecipeChange> forwardedRecipes, CancellationToken ct = default);

    /// <summary>
    /// Recalculates all recipes base with the new illuminant-observer combination. 
    /// </summary>
    Task RecalculateRecipesForIlluminantObserver(IlluminantObserverEnum illuminantObserverEnum);
}
