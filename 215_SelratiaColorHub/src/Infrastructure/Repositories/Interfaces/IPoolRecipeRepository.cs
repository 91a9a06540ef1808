/*
 * Declares pool recipe queries over the base and source-id contracts: paged listing with name
 * filter, assignment filter and sort, color-distance searches against CIELAB coordinates,
 * latest-version lookups, and lookups by SKU, source, product, sample and ingredient ids. The
 * paged and counting members take a RecipeSearchAssignmentEnum, while the distance searches return
 * PoolRecipeWithDelta results.
 */
using Selratia.ColorHub.Domain.ColorAggregate;
using Selratia.ColorHub.Domain.RecipeAggregate;
using Selratia.ColorHub.DomainEx.Enums;

namespace Selratia.ColorHub.Infrastructure.Repositories.Interfaces;

public interface IPoolRecipeRepository : IBaseSourceIdRepository<PoolRecipe>, IBaseRepository<PoolRecipe>
{
    /// <summary>
    /// Returns one page of results together with TotalCount, so callers can work out the page
    /// count: for example, TotalCount 45 with pageSize 20 gives 3 pages. The result element type is
    /// nested in the concrete PoolRecipeRepository class, and sortOrder is passed as a plain
    /// string.
    /// </summary>
    Task<(IList<PoolRecipeRepository.PoolRecipeAndColorAssignment> Results, int TotalCount)> GetByPage(
        string nameFilter,
        RecipeSearchAssignmentEnum recipeSearchAssignment,
        RecipeSortFieldEnum sortField,
        string sortOrder,
        int pageNumber,
        int pageSize
    );

    Task<IList<PoolRecipe>> GetAllWithoutIncludes();
    Task<IList<Guid>> GetAllRecipeIds();

    /// <summary>
    /// Takes a name, an assignment enum and a list of recipe ids, and returns a list of recipes.
    /// </summary>
    Task<IList<PoolRecipe>> GetCountRecipesBySearch(
        string name,
        RecipeSearchAssignmentEnum recipeSearchAssignmentEnum,
        IList<Guid> recipeWithoutAssignmentIds
    );

    /// <summary>
    /// Takes one target ColorCoordinate, the ingredient ids and a deltaE threshold, and returns
    /// recipes paired with a delta.
    /// </summary>
    Task<IList<PoolRecipeWithDelta>> GetRecipeNearCielabCoordinates(
        ColorCoordinate target,
        IEnumerable<Guid> ingredientIds,
        double deltaE);

    Task<IList<PoolRecipe>> GetLatestVersionsFromRecipe(IList<Guid> recipeIds);

    /// <summary>
    /// Takes a list of target coordinates, rather than the single target used above, for one source
    /// id.
    /// </summary>
    Task<IList<PoolRecipeWithDelta>> GetLatestVersion(Guid sourceId, IList<ColorCoordinate> targets, IList<Guid> ingredientIds);

    Task<IList<PoolRecipe>> BySourceIds(IList<Guid> sourceIds);
    Task<PoolRecipe> FindBySku(string sku);
    Task<IList<PoolRecipe>> FindRecipeByNameAndSku(string query, int numResults);
    Task<IList<PoolRecipe>> FindBySkus(IList<string> skus);
    Task<IList<PoolRecipe>> FindBySourceIds(IList<Guid> skus);
    Task<IList<PoolRecipe>> FindByProductIds(IList<Guid> productIds);
    Task<IList<PoolRecipe>> FindBySampleSourceIds(IList<Guid> sampleSourceIds);
    Task<IList<PoolRecipe>> GetRecipesUsingIngredients(IList<Guid> ingredientIds);
}
