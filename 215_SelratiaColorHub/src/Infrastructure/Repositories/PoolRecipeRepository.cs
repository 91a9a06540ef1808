/*
 * Entity Framework repository for pool recipes. It loads recipes together with their coordinates,
 * components and properties by id, SKU, source id, sample source id, product or name, and it pages
 * recipes joined with their color assignments. It also ranks recipes by color distance to a
 * target. Most methods build on the base class's Dbset accessor; FindByProductIds reads the
 * context's Recipes set directly. The color search runs a static compiled query that fetches
 * candidate recipes, then computes the Lab distance and the DeltaE 2000 value in memory for each
 * candidate.
 */
using Microsoft.Extensions.Logging;
using System.Linq.Expressions;
using Selratia.Compute.Services.Colorimetry;
using Selratia.ColorHub.Adapters;
using Selratia.ColorHub.Domain.ColorAggregate;
using Selratia.ColorHub.Domain.RecipeAggregate;
using Selratia.ColorHub.DomainEx.Enums;
using Selratia.ColorHub.Infrastructure.DbContext;
using Selratia.ColorHub.Infrastructure.Repositories.Interfaces;
using Selratia.ColorHub.Services;
using Selratia.ColorHub.Utils;
using Microsoft.EntityFrameworkCore;
using AssignmentAggregate = Selratia.ColorHub.Domain.AssignmentAggregate;
using Microsoft.EntityFrameworkCore.Query;

namespace Selratia.ColorHub.Infrastructure.Repositories;

public class PoolRecipeRepository(
    IDbContextProvider<PosDbContext> contextProvider,
    ILogger<PoolRecipeRepository> logger,
    DeltaECalculationService deltaECalculationServiceService) : BaseSourceIdRepository<PoolRecipe>(contextProvider,
    () => contextProvider.GetDbContext().Recipes, logger), IPoolRecipeRepository
{
    /// <summary>
    /// Compiled once and reused with whichever context is passed in. The filter keeps a recipe only
    /// when every component's ingredient is in ingredientIds, so a recipe with no components also
    /// passes. Coordinates and Components are included because the caller reads the coordinates and
    /// returns whole recipes.
    /// </summary>
    private static readonly Func<PosDbContext, IEnumerable<Guid>, double, double,
        double, double, int, IAsyncEnumerable<PoolRecipe>>
        RecipeNearCielabCoordinatesQuery =
            Microsoft.EntityFrameworkCore.EF.CompileAsyncQuery(
                (PosDbContext context,
                    IEnumerable<Guid> ingredientIds,
                    double deltaE,
                    double l,
                    double a,
                    double b,
                    int illuminantObserver) =>
                    context.Recipes
                        .Include(recipe => recipe.Coordinates)
                        .Include(recipe => recipe.Components)
                        .Where(recipe => recipe.Components.All(component => ingredientIds.Contains(component.IngredientId))));

    /// <summary>
    /// Converts Lab values into the coordinate objects that deltaE2000Calculator compares.
    /// </summary>
    private readonly CieCoordinateCalculator cie = new();
    private readonly IDbContextProvider<PosDbContext> contextProvider = contextProvider;
    private readonly DeltaE2000Calculator deltaE2000Calculator = new();
    private readonly DeltaECalculationService deltaECalculationServiceService = deltaECalculationServiceService;
    /// <summary>
    /// Accepts an ILogger&lt;PoolRecipeRepository&gt; because ILogger&lt;T&gt; is covariant in its
    /// category type.
    /// </summary>
    private readonly ILogger<BaseRepository<PoolRecipe>> logger = logger;

    /// <summary>
    /// Coordinates are loaded into the change tracker with the recipes before RemoveRange. The
    /// returned count is the number of recipes loaded, not the row count reported by
    /// SaveChangesAsync.
    /// </summary>
    public override async Task<int> DeleteAllAsync()
    {
        var dbSet = Dbset();
        var models = await dbSet.Include(e => e.Coordinates).ToListAsync();
        var result = models.Count;
        dbSet.RemoveRange(models);
        await ContextProvider.GetDbContext().SaveChangesAsync();

        return result;
    }

    /// <summary>
    /// The IsEnabled check skips the logging call when debug output is off.
    /// </summary>
    public override async Task<IList<PoolRecipe>> GetAll()
    {
        if (logger.IsEnabled(LogLevel.Debug))
            logger.LogDebug("Get all pool recipes");
        var result = await Dbset.Invoke()
            .Include(recipe => recipe.Coordinates)
            .Include(recipe => recipe.Components)
            .Include(recipe => recipe.Properties)
            .ToListAsync();

        return result;
    }

    /// <summary>
    /// Loads only the recipe rows; Coordinates, Components and Properties stay unloaded.
    /// </summary>
    public async Task<IList<PoolRecipe>> GetAllWithoutIncludes()
    {
        return await Dbset.Invoke().ToListAsync();
    }

    /// <summary>
    /// Returns one page plus the total count that matches the name and assignment filters. The
    /// count is taken before Skip and Take are applied.
    /// </summary>
    public async Task<(IList<PoolRecipeAndColorAssignment> Results, int TotalCount)> GetByPage(string nameFilter,
        RecipeSearchAssignmentEnum recipeSearchAssignmentEnum,
        RecipeSortFieldEnum sortField,
        string sortOrder,
        int pageNumber,
        int pageSize)
    {
        CheckInvalidArguments(ref nameFilter, ref pageNumber);

        // Only the exact, case-sensitive string "descend" sorts descending; any other value sorts
        // ascending.
        var descending = sortOrder.Equals("descend");

        var recipeQuery = Dbset.Invoke()
            .Where(recipe => recipe.SourceName.Contains(nameFilter))
            .CustomOrderBy(sortField.ToString(), descending)
            .Include(recipe => recipe.Coordinates)
            .Include(recipe => recipe.Components);

        var assignmentQuery = ContextProvider.GetDbContext().ColorAssignments;
        // GroupJoin keeps recipes that have no assignment. FirstOrDefault keeps one assignment per
        // recipe, so a recipe with several assignments appears once.
        var poolRecipesAndColorAssignmentQuery =
            recipeQuery.GroupJoin(assignmentQuery,
                recipe => recipe.Id,
                colorAssignment => colorAssignment.RecipeId,
                (recipe, colorAssignment) => new
                {
                    Recipe = recipe,
                    ColorAssignment = colorAssignment.FirstOrDefault()
                });

        //Filter by assignment
        switch (recipeSearchAssignmentEnum)
        {
            case RecipeSearchAssignmentEnum.Assigned:
                poolRecipesAndColorAssignmentQuery =
                    poolRecipesAndColorAssignmentQuery.Where(r => r.ColorAssignment != null);
                break;
            case RecipeSearchAssignmentEnum.Unassigned:
                poolRecipesAndColorAssignmentQuery =
                    poolRecipesAndColorAssignmentQuery.Where(r => r.ColorAssignment == null);
                break;
        }

        // Runs as a separate synchronous query, before the page itself is fetched.
        var count = poolRecipesAndColorAssignmentQuery.Count();

        // For example, pageNumber 3 and pageSize 20 skip 40 rows and take the next 20. pageSize is
        // used exactly as passed.
        var paginatedQuery = poolRecipesAndColorAssignmentQuery
            .Skip((pageNumber - 1) * pageSize)
            .Take(pageSize);

        var recipesWithColorAssignmentList = await paginatedQuery.Select(r => new PoolRecipeAndColorAssignment(r.Recipe!, r.ColorAssignment)).ToListAsync();

        return (recipesWithColorAssignmentList, count);
    }

    public async Task<IList<Guid>> GetAllRecipeIds()
    {
        return await Dbset.Invoke()
            .Select(r => r.Id)
            .ToListAsync();
    }

    /// <summary>
    /// Returns the matching recipes rather than a number. An assignment value other than Assigned
    /// or Unassigned applies only the name filter.
    /// </summary>
    public async Task<IList<PoolRecipe>> GetCountRecipesBySearch(string name,
        RecipeSearchAssignmentEnum recipeSearchAssignment,
        IList<Guid> recipesWithoutAssignmentIds
    )
    {
        // The recipes are filtered by name, then by assignment using the ids of recipes without
        // an assignment.
        var query = Dbset.Invoke()
            .Where(recipe => recipe.SourceName.Contains(name));
        if (recipeSearchAssignment == RecipeSearchAssignmentEnum.Assigned)
            query = query.Where(recipe => !recipesWithoutAssignmentIds.Contains(recipe.Id));
        else if (recipeSearchAssignment == RecipeSearchAssignmentEnum.Unassigned)
            query = query.Where(recipe => recipesWithoutAssignmentIds.Contains(recipe.Id));
        return await query.ToListAsync();
    }

    /// <summary>
    /// Results are ordered by ascending Euclidean Lab distance because the SortedList is keyed on
    /// that distance.
    /// </summary>
    public async Task<IList<PoolRecipeWithDelta>> GetRecipeNearCielabCoordinates(ColorCoordinate target,
        IEnumerable<Guid> ingredientIds,
        double deltaE)
    {
        var recipes = RecipeNearCielabCoordinatesQuery.Invoke(ContextProvider.GetDbContext(),
            ingredientIds,
            deltaE,
            target.Ciel,
            target.Ciea,
            target.Cieb,
            (int)target.IlluminantObserver);
        var l = new SortedList<double, PoolRecipeWithDelta>();
        await foreach (var poolRecipe in recipes)
        {
            // Uses the first stored coordinate whose illuminant/observer matches the target.
            // Recipes with no such coordinate are logged and skipped.
            var coordinate =
                poolRecipe.Coordinates.FirstOrDefault(c => c.IlluminantObserver == target.IlluminantObserver);

            if (coordinate == null)
            {
                if (logger.IsEnabled(LogLevel.Debug))
                    logger.LogDebug("Recipe '{RecipeId}' does not contain coordinates for '{IllObs}'", poolRecipe.Id,
                        target.IlluminantObserver);
                continue;
            }

            // Plain Euclidean distance in Lab space. For example, target (50, 0, 0) against
            // coordinate (53, 4, 0) gives sqrt(9 + 16 + 0) = 5.
            var eucl = Math.Sqrt(Math.Pow(coordinate.Ciea - target.Ciea, 2) +
                                 Math.Pow(coordinate.Ciel - target.Ciel, 2) +
                                 Math.Pow(coordinate.Cieb - target.Cieb, 2));


            // Both Lab triples are converted with their own illuminant/observer, so the DeltaE
            // 2000 comparison uses matching inputs.
            var pastCoordinates = cie.CalculateFromLab(coordinate.Ciel,
                coordinate.Ciea,
                coordinate.Cieb,
                coordinate.IlluminantObserver.ToComputeEnum());
            var currentCoordinates = cie.CalculateFromLab(target.Ciel,
                target.Ciea,
                target.Cieb,
                target.IlluminantObserver.ToComputeEnum());
            var total = deltaE2000Calculator.Calculate(currentCoordinates, pastCoordinates).DeltaE2000;
            // A recipe is added only when the target has a color id, so a target without a color
            // yields an empty list. TryAdd discards a recipe whose Euclidean distance equals a key
            // that is already stored.
            if (target.Color?.Id is { } colorId)
                l.TryAdd(
                    eucl,
                    new PoolRecipeWithDelta(poolRecipe,
                        target.Color.Id,
                        eucl,
                        total,
                        1.0
                    ));
        }

        return l.Values;
    }
    
    /// <summary>
    /// Only Coordinates are loaded. A recipe with no components satisfies All and is returned.
    /// </summary>
    public async Task<IList<PoolRecipe>> GetRecipesUsingIngredients(IList<Guid> ingredientIds)
    {
        return await Dbset.Invoke()
            .Include(r => r.Coordinates)
            .Where(recipe => recipe.Components.All(component => ingredientIds.Contains(component.IngredientId)))
            .ToListAsync();
    }

    /// <summary>
    /// Sorted by SourceSequence in the database. GroupBy then runs in memory and keeps the element
    /// order inside each group, so First is the highest sequence. For example, sequences 1, 2 and 3
    /// of one source return sequence 3.
    /// </summary>
    public async Task<IList<PoolRecipe>> GetLatestVersionsFromRecipe(IList<Guid> recipeIds)
    {
        return (await Dbset.Invoke()
                .Include(recipe => recipe.Coordinates)
                .Where(recipe => recipeIds.Contains(recipe.SourceId))
                .OrderByDescending(recipe => recipe.SourceSequence)
                .ToListAsync())
            .GroupBy(recipe => recipe.SourceId)
            .Select(recipe => recipe.First())
            .ToList();
    }

    /// <summary>
    /// The ingredient filter is applied before picking the highest sequence. If the newest version
    /// uses an ingredient outside the list, an older qualifying version is returned instead.
    /// </summary>
    public async Task<IList<PoolRecipeWithDelta>> GetLatestVersion(Guid sourceId,
        IList<ColorCoordinate> targets,
        IList<Guid> ingredientIds)
    {
        var recipe = await Dbset.Invoke()
            .Where(recipe => recipe.SourceId == sourceId)
            .Include(recipe => recipe.Components)
            .Include(recipe => recipe.Coordinates)
            .Where(recipe => recipe.Components.All(component => ingredientIds.Contains(component.IngredientId)))
            .OrderByDescending(recipe => recipe.SourceSequence)
            .AsSplitQuery()
            .FirstOrDefaultAsync();

        // Returns an empty list when no version qualifies; otherwise the delta service scores the
        // single recipe against all targets.
        if (recipe == null)
            return new List<PoolRecipeWithDelta>();

        return await deltaECalculationServiceService.GetRecipeWithDelta(new List<PoolRecipe> { recipe }, targets);
    }
    
    /// <summary>
    /// Loads Components and Coordinates but not Properties, unlike FindBySourceIds.
    /// </summary>
    public async Task<IList<PoolRecipe>> BySourceIds(IList<Guid> sourceIds)
    {
        return await Dbset.Invoke()
            .Include(recipe => recipe.Coordinates)
            .Include(recipe => recipe.Components)
            .Where(recipe => sourceIds.Contains(recipe.SourceId))
            .AsSplitQuery()
            .ToListAsync();
    }

    public override async Task<IList<PoolRecipe>> FindByIds(IEnumerable<Guid> ids)
    {
        return await Dbset.Invoke()
            .Include(poolRecipe => poolRecipe.Components)
            .Include(poolRecipe => poolRecipe.Coordinates)
            .Include(poolRecipe => poolRecipe.Properties)
            .Where(poolRecipe => ids.Contains(poolRecipe.Id))
            .AsSplitQuery()
            .ToListAsync();
    }

    public override async Task<PoolRecipe?> FindById(Guid id)
    {
        return await Dbset.Invoke()
            .Include(poolRecipe => poolRecipe.Components)
            .Include(poolRecipe => poolRecipe.Coordinates)
            .Include(poolRecipe => poolRecipe.Properties)
            .Where(poolRecipe => id == poolRecipe.Id)
            .AsSplitQuery()
            .FirstOrDefaultAsync();
    }

    /// <summary>
    /// SingleOrDefault throws if more than one recipe carries the same SKU.
    /// </summary>
    public async Task<PoolRecipe?> FindBySku(string sku)
    {
        return (await FindBySkus([sku])).SingleOrDefault();
    }

    public async Task<IList<PoolRecipe>> FindRecipeByNameAndSku(string query, int amount)
    {
        if (logger.IsEnabled(LogLevel.Debug))
            logger.LogDebug("Find recipe by name and SKU");

        // Take is applied without an ordering, so when more than amount recipes match, which ones
        // come back is not defined.
        return await Dbset.Invoke().Where(r => r.SourceName.Contains(query) || r.Sku.Contains(query))
            .Take(amount)
            .Include(recipe => recipe.Coordinates)
            .Include(recipe => recipe.Components)
            .Include(recipe => recipe.Properties)
            .ToListAsync();
    }

    public async Task<IList<PoolRecipe>> FindBySkus(IList<string> skus)
    {
        return await Dbset.Invoke()
            .Include(poolRecipe => poolRecipe.Components)
            .Include(poolRecipe => poolRecipe.Coordinates)
            .Include(poolRecipe => poolRecipe.Properties)
            .Where(poolRecipe => skus.Contains(poolRecipe.Sku))
            .AsSplitQuery()
            .ToListAsync();
    }

    public async Task<IList<PoolRecipe>> FindBySourceIds(IList<Guid> sourceIds)
    {
        return await Dbset.Invoke()
            .Include(poolRecipe => poolRecipe.Components)
            .Include(poolRecipe => poolRecipe.Coordinates)
            .Include(poolRecipe => poolRecipe.Properties)
            .Where(poolRecipe => sourceIds.Contains(poolRecipe.SourceId))
            .AsSplitQuery()
            .ToListAsync();
    }

    public async Task<IList<PoolRecipe>> FindByProductIds(IList<Guid> productIds)
    {
        // The inner join drops recipes without an assignment. AsNoTracking means the returned
        // recipes are not tracked by the context.
        var recipes = await contextProvider
            .GetDbContext()
            .Recipes
            .Include(poolRecipe => poolRecipe.Components)
            .Include(poolRecipe => poolRecipe.Coordinates)
            .Include(poolRecipe => poolRecipe.Properties)
            .AsNoTracking()
            .Join(contextProvider.GetDbContext().ColorAssignments.AsNoTracking(),
                r => r.Id,
                ca => ca.RecipeId,
                (recipe, colorAssignment) => new { Recipe = recipe, ColorAssignment = colorAssignment })
            .Where(recipeColorAssignment => productIds.Contains(recipeColorAssignment.ColorAssignment.ProductId))
            .Select(recipeColorAssignment => recipeColorAssignment.Recipe)
            .ToListAsync();
        
        // A recipe joined to several matching assignments comes back once per assignment, so
        // duplicates are removed by Id in memory.
        return recipes
            .DistinctBy(r => r.Id)
            .ToList();
    }
    
    public async Task<IList<PoolRecipe>> FindBySampleSourceIds(IList<Guid> sampleSourceIds)
    {
        return await Dbset.Invoke()
            .Include(poolRecipe => poolRecipe.Components)
            .Include(poolRecipe => poolRecipe.Coordinates)
            .Include(poolRecipe => poolRecipe.Properties)
            .Where(poolRecipe => sampleSourceIds.Contains(poolRecipe.SampleSourceId))
            .AsSplitQuery()
            .ToListAsync();
    }
    
    /// <summary>
    /// A null or empty filter becomes "", and any filter is trimmed, so "  red " becomes "red". An
    /// empty filter then matches every name through Contains. Page numbers below 1 are raised to 1.
    /// </summary>
    private static void CheckInvalidArguments(ref string nameFilter, ref int pageNumber)
    {
        if (string.IsNullOrEmpty(nameFilter))
            nameFilter = "";

        nameFilter = nameFilter.Trim();

        if (pageNumber < 1)
            pageNumber = 1;
    }

    /// <summary>
    /// Pairs a recipe with the assignment chosen by GetByPage, which is null when the recipe is
    /// unassigned.
    /// </summary>
    public class PoolRecipeAndColorAssignment(PoolRecipe? recipe, AssignmentAggregate.ColorAssignment? colorAssignment)
    {
        public PoolRecipe? Recipe { get; } = recipe;
        public AssignmentAggregate.ColorAssignment? ColorAssignment { get; } = colorAssignment;
    }
}
