/*
 * Reads Product entities through the base repository's set, eager-loading ingredient links where
 * callers need them. SearchByFilter chooses between a recipe-SKU join and an exact-name search.
 * The joins reach color assignments and recipes through the context from the stored provider.
 * RecipeCoordinateTuple pairs a recipe id with a color coordinate.
 */
using Selratia.ColorHub.Domain.ProductAggregate;
using Selratia.ColorHub.Domain.Search;
using Selratia.ColorHub.Infrastructure.DbContext;
using Selratia.ColorHub.Infrastructure.Repositories.Interfaces;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using ColorAssignment = Selratia.ColorHub.Domain.AssignmentAggregate.ColorAssignment;

namespace Selratia.ColorHub.Infrastructure.Repositories;
/// <inheritdoc />
public class ProductRepository : BaseRepository<Product>, IProductRepository
{
    /// <summary>
    /// Kept alongside the base class so that methods can open the context for joins that reach
    /// beyond the Products set.
    /// </summary>
    private readonly IDbContextProvider<PosDbContext> contextProvider;
    private readonly ILogger<BaseRepository<Product>> logger;

    /// <inheritdoc />
    public ProductRepository(IDbContextProvider<PosDbContext> contextProvider, ILogger<BaseRepository<Product>> logger) : base(contextProvider, () => contextProvider.GetDbContext().Products, logger)
    {
        this.contextProvider = contextProvider;
        this.logger = logger;
    }

    /// <inheritdoc />
    public async Task<Product> FindProductByTemplateId(Guid sourceId)
    {
        // Loads InternalIngredients with the match; SourceId is what this method calls the
        // template id.
        return await Dbset()
            .WithDefaultIncludes()
            .FirstOrDefaultAsync(product => product.SourceId == sourceId);
    }

    /// <inheritdoc />
    public async Task<bool> ExistsByTemplateId(Guid sourceId)
    {
        // Checks existence in the database without loading the product or its ingredients.
        return await Dbset().AnyAsync(i => i.SourceId == sourceId);
    }

    /// <inheritdoc />
    public async Task<IList<ProductWithIngredients>> GetAllWithIngredients()
    {
        // The string path loads both the ingredient links and each linked Ingredient, one level
        // deeper than WithDefaultIncludes.
        var products = await Dbset()
            .Include("InternalIngredients.Ingredient")
            .ToListAsync();

        return products.Select(i => new ProductWithIngredients(i)).ToList();
    }

    /// <inheritdoc />
    public async Task<IList<Product>> GetAllProducts()
    {
        PosDbContext dbContext = contextProvider.GetDbContext();

        // AsNoTracking with no includes, so the products carry no ingredient links and the context
        // does not track changes to them.
        return await dbContext.Products
            .AsNoTracking()
            .ToListAsync();
    }

    /// <inheritdoc/>
    public Task<IList<Product>> SearchByFilter(ProductSearchFilter productSearchFilter)
    {
        var recipeSkus = productSearchFilter.RecipeSkus;
        var name = productSearchFilter.Name;
        logger.LogDebug("Search products by '{recipeSkus}' recipeSkus and '{name}' as product name.", recipeSkus.Count, name);

        // Search by the recipe skus only if they are provided and no product name is given.
        // Otherwise search only for products matching the name.
        if(recipeSkus.Count > 0 && string.IsNullOrEmpty(name))
        {
            // Example: SKUs ["A1"] with a null or empty name comes here, while SKUs ["A1"] with
            // the name "Ivory" goes to the name search instead.
            return FindProductsByRecipeSkus(recipeSkus);
        }
        // Also reached when no SKUs are given, so a filter without SKUs becomes an exact match on
        // the given name.
        return SearchByName(name);
    }

    /// <inheritdoc />
    public async Task<IList<Product>> FindProductsByRecipeSkus(IReadOnlyCollection<string> recipeSkus)
    {
        PosDbContext dbContext = contextProvider.GetDbContext();

        // The guard skips building the joined string when debug logging is off.
        if (logger.IsEnabled(LogLevel.Debug))
        {
            // Each SKU is followed by a pipe, so ["A","B"] logs as "A|B|".
            logger.LogDebug("Recipe SKUs: '{skus}'", string.Concat(recipeSkus.Select(s => $"{s}|")));
        }

        // Inner-joins product to assignment on ProductId and assignment to recipe on RecipeId,
        // keeping recipes whose SKU is listed; a product repeats once per matching assignment and
        // gets no includes.
        IList<Product> products  = await Dbset()
            .Join(dbContext.ColorAssignments,
                product => product.Id,
                colorAssignment => colorAssignment.ProductId,
                (product, colorAssignment) => new { Product = product, ColorAssignment = colorAssignment })
            .Join(dbContext.Recipes,
                productColorAssignment => productColorAssignment.ColorAssignment.RecipeId,
                recipe => recipe.Id,
                (productColorAssignment, recipe) => new { ProductColorAssignment = productColorAssignment, Recipe = recipe })
            .Where(productColorAssignmentRecipe => recipeSkus.Contains(productColorAssignmentRecipe.Recipe.Sku))
            .Select(productColorAssignmentRecipe => productColorAssignmentRecipe.ProductColorAssignment.Product)
            .ToListAsync();

        return products;
    }

    /// <inheritdoc />
    public override async Task<IList<Product>> GetAll()
    {
        // Overrides the base version so that every product comes with its InternalIngredients.
        return await Dbset()
            .WithDefaultIncludes()
            .ToListAsync();
    }

    /// <inheritdoc />
    public override async Task<Product> FindById(Guid id)
    {
        return await Dbset()
            .WithDefaultIncludes()
            .FirstOrDefaultAsync(i => i.Id == id);
    }

    /// <inheritdoc />
    public override async Task<IList<Product>> FindByIds(IEnumerable<Guid> ids)
    {
        // Contains is translated into a set-membership test in SQL; an empty id list yields an
        // empty result.
        return await Dbset()
            .WithDefaultIncludes()
            .Where(entity => ids.Contains(entity.Id))
            .ToListAsync();
    }

    /// <inheritdoc />
    public async Task<IList<Product>> FindProductsById(IList<Guid> ids)
    {
        return await Dbset()
            .WithDefaultIncludes()
            .Where(product => ids.Contains(product.Id))
            .ToListAsync();
    }

    /// <inheritdoc />
    public async Task<bool> ExistsByName(string name)
    {
        return await Dbset().AnyAsync(product => product.Name == name);
    }

    /// <inheritdoc />
    public async Task<Product> FindOneByName(string name)
    {
        // Fetches all matches with their ingredients, then takes the first in memory; returns null
        // when none match.
        return (await SearchByName(name))
            .FirstOrDefault();
    }

    /// <summary>
    /// Fetches a list of products that match the specified name.
    /// </summary>
    private async Task<IList<Product>> SearchByName(string name)
    {
        // Exact equality, not a partial match; the includes reach each linked Ingredient, as in
        // GetAllWithIngredients.
        return await Dbset()
            .Include("InternalIngredients.Ingredient")
            .Where(product => product.Name == name)
            .ToListAsync();
    }

    /// <inheritdoc />
    public async Task<IList<Product>> FindProductsByCanId(Guid canId)
    {
        // The Guid's default string form wrapped in SQL wildcards, so the id matches anywhere in
        // the text.
        var pattern = $"%{canId}%";
        // The double cast only satisfies the C# compiler so that Cans can be handed to
        // EF.Functions.Like.
        var products = await Dbset().WithDefaultIncludes()
            .Where(product => EF.Functions.Like((string)(object)product.Cans, pattern))
            .ToListAsync();

        return products;
    }
}

/// <inheritdoc />
public class RecipeCoordinateTuple
{
    /// <inheritdoc />
    public RecipeCoordinateTuple(Guid recipeId, ColorHub.Domain.ColorAggregate.ColorCoordinate cieLabCoordinate)
    {
        // Both values are set only here; with no setters, an instance never changes.
        RecipeId = recipeId;
        CieLabCoordinate = cieLabCoordinate;
    }
    /// <inheritdoc />
    public Guid RecipeId { get; }
    /// <inheritdoc />
    public ColorHub.Domain.ColorAggregate.ColorCoordinate CieLabCoordinate { get; }
}
