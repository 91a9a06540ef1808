/*
 * Loads product, collection, color assignment and recipe data from the domain services, maps each
 * item to an API DTO and pushes it into a buffer on a shared ApiDataCache, so consumers can read
 * items while loading goes on. Each of the four load methods checks for cancellation, reports
 * progress, fetches related entities in batches, then maps and adds items one at a time while
 * counting them. Any error except cancellation is logged and swallowed, and the method returns the
 * count reached so far. The finally block completes that method's buffers on success, failure or
 * cancellation, so each method should run once per cache.
 */
using Microsoft.Extensions.Logging;
using Selratia.ColorHub.ApiExporter.Adapters;
using Selratia.ColorHub.ApiExporter.ApiDtos;
using Selratia.ColorHub.Services.Interfaces;

namespace Selratia.ColorHub.ApiExporter.Exporter.ApiLoader;

/// <summary>
/// Streaming version of ApiLoader that yields data as it becomes available.
/// Uses a producer-consumer pattern with buffers that consumers read from.
/// </summary>
public class ApiLoaderV2
{
    /// <summary>
    /// Injected services; they are only read after construction.
    /// </summary>
    private readonly IAliasesService aliasesService;
    private readonly ICanService canService;
    private readonly ICollectionService collectionService;
    private readonly IColorAssignmentService colorAssignmentService;
    private readonly IColorService colorService;
    private readonly IIngredientService ingredientService;
    private readonly ILogger<ApiLoaderV2> logger;
    private readonly IRecipeService recipeService;
    private readonly IPosSettingsService settingsService;
    private readonly IShadeAliasService shadeAliasService;
    private readonly IShadeService shadeService;

    /// <summary>
    /// Stores each dependency unchanged with no validation, so a null service only shows up when a
    /// load method calls it, and that method's catch then logs the error.
    /// </summary>
    public ApiLoaderV2(
        IColorService colorService,
        ICollectionService collectionService,
        IAliasesService aliasesService,
        IColorAssignmentService colorAssignmentService,
        IRecipeService recipeService,
        IIngredientService ingredientService,
        ICanService canService,
        IShadeAliasService shadeAliasService,
        ILogger<ApiLoaderV2> logger,
        IShadeService shadeService,
        IPosSettingsService settingsService)
    {
        this.colorService = colorService;
        this.collectionService = collectionService;
        this.aliasesService = aliasesService;
        this.colorAssignmentService = colorAssignmentService;
        this.recipeService = recipeService;
        this.ingredientService = ingredientService;
        this.canService = canService;
        this.shadeAliasService = shadeAliasService;
        this.logger = logger;
        this.shadeService = shadeService;
        this.settingsService = settingsService;
    }

    /// <summary>
    /// Returns how many products were added; the count is also the number of entries in each of the
    /// two product buffers.
    /// </summary>
    public async Task<int> LoadProductsAsync(
        ApiDataCache apiDataCache,
        IList<Domain.PackageAggregate.ProductAliasDetail> productAliases,
        PublishProgressContext? progress = null,
        CancellationToken ct = default)
    {
        int counter = 0;
        // Used only for progress reporting.
        int total = productAliases.Count;
        try
        {
            // Cancellation throws OperationCanceledException, which the catch filter lets through,
            // but the finally block still completes both buffers.
            ct.ThrowIfCancellationRequested();

            if (progress != null)
                await progress.LoadingProductAliases(ct);

            // Prepare dictionaries and lists
            Dictionary<Guid, Guid> productAliasesDict = productAliases.ToDictionary(alias => alias.ProductId, alias => alias.Id);
            // The dictionary built above maps ProductId to alias Id. A duplicate ProductId makes
            // ToDictionary throw, so nothing is added, the method returns 0 and the buffers are
            // completed empty.
            IList<Guid> productAliasIds = productAliases.Select(alias => alias.Id).ToList();

            // Fetch all aliases and entities
            IList<Domain.PackageAggregate.IngredientAlias> allIngredientAliases = await aliasesService.GetIngredientAliases(productAliasIds);
            IList<Domain.PackageAggregate.CanAlias> allCanAliases = await aliasesService.GetCanAliases(productAliasIds);
            IList<Domain.IngredientAggregate.Ingredient> allIngredients = await ingredientService.GetIngredients(allIngredientAliases.Select(ingredientAlias => ingredientAlias.IngredientId).ToList());
            IList<Domain.CanAggregate.Can> allCans = await canService.GetCans(allCanAliases.Select(canAlias => canAlias.CanId).ToList());

            // Build dictionaries for quick lookup
            Dictionary<Guid, Domain.IngredientAggregate.Ingredient> allIngredientsDict = allIngredients.ToDictionary(c => c.Id, c => c);
            // Lookups into these two dictionaries below throw KeyNotFoundException if an alias
            // points to an ingredient or can the services did not return, which ends the loop for
            // all remaining products.
            Dictionary<Guid, Domain.CanAggregate.Can> allCansDict = allCans.ToDictionary(c => c.Id, c => c);

            // Update progress
            if (progress != null)
                await progress.MappingProducts(total, ct);

            // For each product, map using relevant aliases/entities and signal
            foreach (Domain.PackageAggregate.ProductAliasDetail aliasDetail in productAliases)
            {
                ct.ThrowIfCancellationRequested();

                // The alias Id is found through the product Id on the detail's entity, and the
                // full alias list is scanned once per product. The query stays lazy until the
                // dictionary below is built.
                IEnumerable<Domain.PackageAggregate.IngredientAlias> ingredientAliasesPerProduct = allIngredientAliases.Where(alias => alias.ProductAliasId == productAliasesDict[aliasDetail.Entity.Product.Id]);
                // Keyed by the Can entity, so two aliases for the same can within one product
                // cause a duplicate-key exception.
                Dictionary<Domain.CanAggregate.Can, Domain.PackageAggregate.CanAlias> canAliasesPerProduct = allCanAliases.Where(alias => alias.ProductAliasId == productAliasesDict[aliasDetail.Entity.Product.Id])
                                                                                                                           .ToDictionary(alias => allCansDict[alias.CanId], alias => alias);
                Dictionary<Domain.IngredientAggregate.Ingredient, Domain.PackageAggregate.IngredientAlias> ingredientAliasesDict = ingredientAliasesPerProduct.ToDictionary(alias => allIngredientsDict[alias.IngredientId], alias => alias);

                ProductApiDto productApi = ProductApiMapper.Map(aliasDetail, ingredientAliasesDict, canAliasesPerProduct);

                // Signal completion for this item
                apiDataCache.ProductBuffer.Add(productApi);
                // Added in the same order as the product DTO, so position i in both buffers refers
                // to the same product.
                apiDataCache.ProductAliasIdsBuffer.Add(productAliasesDict[aliasDetail.Entity.Product.Id]);
                // On a failure partway through, the count stays partial: an exception on the third
                // of five products returns 2.
                counter++;
            }
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            logger.LogError(ex, "Failed to load Products: {Message}", ex.Message);
        }
        finally
        {
            // Mark buffers as complete to signal consumers that no more data will be added
            apiDataCache.ProductBuffer.CompleteAdding();
            apiDataCache.ProductAliasIdsBuffer.CompleteAdding();
        }
        return counter;
    }

    /// <summary>
    /// Adds one CollectionWithShadesApiDto per distinct collection referenced by the given product
    /// aliases and returns how many were added.
    /// </summary>
    public async Task<int> LoadCollectionsByProductAliasIdAsync(
        ApiDataCache apiDataCache,
        IList<Domain.PackageAggregate.ProductAliasDetail> productAliases,
        PublishProgressContext? progress = null,
        CancellationToken ct = default)
    {
        int counter = 0;
        try
        {
            ct.ThrowIfCancellationRequested();

            if (progress != null)
                await progress.LoadingCollectionAliases(ct);

            // Fetch collection aliases for all products
            IList<Domain.PackageAggregate.CollectionAlias> listOfCollectionAliases =
                await aliasesService.GetCollectionAlias(productAliases.Select(p => p.Id).ToList());
            // DistinctBy keeps the first alias for each CollectionId, so when several aliases
            // share a collection, only the first alias's Id is used.
            IList<Guid> collectionsIds = listOfCollectionAliases.DistinctBy(c => c.CollectionId).Select(collection => collection.CollectionId).ToList();
            IList<Domain.CollectionAggregate.Collection> collections = await collectionService.GetCollectionsByIds(collectionsIds);
            Dictionary<Guid, Domain.CollectionAggregate.Collection> collectionDict = collections.ToDictionary(c => c.Id, c => c);

            // Process each collection
            List<Domain.PackageAggregate.CollectionAlias> distinctListOfCollections = listOfCollectionAliases.DistinctBy(c => c.CollectionId).ToList();
            // Counts distinct aliases, including ones whose collection was not returned. Those are
            // skipped below, so collectionIndex can end below this total.
            int totalCollections = distinctListOfCollections.Count;

            if (progress != null)
                await progress.LoadingShadesForCollections(totalCollections, ct);

            int collectionIndex = 0;
            foreach (Domain.PackageAggregate.CollectionAlias collectionAlias in distinctListOfCollections)
            {
                ct.ThrowIfCancellationRequested();

                if (collectionDict.TryGetValue(collectionAlias.CollectionId, out Domain.CollectionAggregate.Collection? collection))
                {
                    // Incremented only for collections that were found, so progress numbers skip
                    // missing ones.
                    collectionIndex++;
                    if (progress != null)
                        await progress.LoadingCollection(collectionIndex, totalCollections, ct);

                    // Retrieve all shade aliases for this collection
                    IList<Domain.PackageAggregate.ShadeAliasDetail> retrievedShadeAliases = await
                        shadeAliasService.RetrieveAndCreateShadeAliasIfNeededForCollections(new Dictionary<Guid, List<Guid>> { { collection.Id, new List<Guid> { collectionAlias.Id } } });

                    // Group shade aliases by ColorId for efficient lookup
                    List<IGrouping<Guid, Domain.PackageAggregate.ShadeAliasDetail>> shadeAliasGroups = retrievedShadeAliases.GroupBy(s => s.ColorId).ToList();

                    // Map each color group to a shade with its aliases
                    List<ShadeRgbApiDto> shadeRgbApis = new List<ShadeRgbApiDto>();
                    // There is one shade per color. Aliases that map to null are dropped from its
                    // alias list.
                    foreach (IGrouping<Guid, Domain.PackageAggregate.ShadeAliasDetail> colorGroup in shadeAliasGroups)
                    {
                        List<ShadeAliasApiDto> shadeAliasesListApi = colorGroup.ToList()
                                                                         .Select(ShadeAliasMapper.Map)
                                                                         .Where(shadeAlias => shadeAlias != null)
                                                                         .Select(shadeAlias => shadeAlias!)
                                                                         .ToList();

                        // The entity of the group's first alias stands for the shade itself.
                        Domain.PackageAggregate.ShadeAliasDetail? firstRecipeAlias = colorGroup.FirstOrDefault();
                        if (firstRecipeAlias != null)
                        {
                            ShadeRgbApiDto shadeRgbApi = ShadeApiMapper.Map(firstRecipeAlias.Entity, shadeAliasesListApi);
                            shadeRgbApis.Add(shadeRgbApi);
                        }
                    }

                    // Add all shades with color assignments for each product
                    foreach (Guid productId in productAliases.Select(p => p.ProductId))
                    {
                        // Runs for every product in the input, not only products linked to this
                        // collection, so there is one service call per collection and product.
                        // These shades are appended after the alias-based ones, each with an empty
                        // alias list.
                        IList<Selratia.ColorHub.Dtos.ShadeRgbDto> allShadesData = await shadeService.GetAllShadesWithColorAssignments(collection.Id, productId);
                        foreach (Selratia.ColorHub.Dtos.ShadeRgbDto shade in allShadesData)
                        {
                            shadeRgbApis.Add(ShadeApiMapper.Map(shade, new List<ShadeAliasApiDto>()));
                        }
                    }

                    // Reports the combined count of alias-based and assigned shades.
                    if (progress != null)
                        await progress.LoadedCollection(collectionIndex, totalCollections, shadeRgbApis.Count, ct);

                    // Map and signal completion immediately
                    CollectionWithShadesApiDto collectionWithShadesApi = CollectionApiMapper.Map(collection, collectionAlias, shadeRgbApis);

                    // The DTO and its alias Id are added in matching order, like the product
                    // buffers.
                    apiDataCache.CollectionWithShadesBuffer.Add(collectionWithShadesApi);
                    apiDataCache.CollectionAliasIdsBuffer.Add(collectionAlias.Id);
                    counter++;
                }
            }
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            logger.LogError(ex, "Failed to load Collections with Shades: {Message}", ex.Message);
        }
        finally
        {
            // Mark buffers as complete to signal consumers that no more data will be added
            apiDataCache.CollectionWithShadesBuffer.CompleteAdding();
            // Both buffers are completed even when the loop stopped early, so consumers blocked on
            // them stop waiting.
            apiDataCache.CollectionAliasIdsBuffer.CompleteAdding();
        }
        return counter;
    }

    /// <summary>
    /// Adds only the assignments whose recipe exists and returns how many were added.
    /// </summary>
    public async Task<int> LoadColorAssignmentsAsync(
        ApiDataCache apiDataCache,
        IList<Guid> productIds,
        PublishProgressContext? progress = null,
        CancellationToken ct = default)
    {
        int counter = 0;
        try
        {
            ct.ThrowIfCancellationRequested();

            if (progress != null)
                await progress.FetchingColorAssignments(ct);

            // The input is copied into a new list before it is passed to the service.
            IList<Domain.AssignmentAggregate.ColorAssignment> colorAssignments = await colorAssignmentService.GetAllAssignmentsPerProducts(productIds.ToList());

            if (progress != null)
                await progress.ProcessingColorAssignmentsBatch(colorAssignments.Count, ct);

            // Fetch recipes to check if they exist
            List<Guid> recipeIds = colorAssignments.Select(ca => ca.RecipeId).Distinct().ToList();
            // Recipes are fetched here only to test existence; their details are not used in this
            // method.
            IList<Domain.RecipeAggregate.PoolRecipeDetails> recipes = await recipeService.GetRecipesDetailsById(recipeIds);
            // A set makes each existence check constant-time within the loop.
            HashSet<Guid> existingRecipeIds = new HashSet<Guid>(recipes.Select(r => r.Recipe.Id));

            int total = colorAssignments.Count;
            int index = 0;

            foreach (Domain.AssignmentAggregate.ColorAssignment colorAssignment in colorAssignments)
            {
                ct.ThrowIfCancellationRequested();

                // Only include color assignments where the recipe exists
                if (existingRecipeIds.Contains(colorAssignment.RecipeId))
                {
                    // Map and signal completion immediately
                    ColorAssignmentApiDto colorAssignmentApi = ColorAssignmentApiMapper.Map(colorAssignment);

                    apiDataCache.ColorAssignmentBuffer.Add(colorAssignmentApi);
                    counter++;
                    // Counts only assignments that were included, while total counts all of them.
                    // With 250 assignments of which 30 lack a recipe, progress is reported at 100
                    // and 200 only and never reaches 250.
                    index++;

                    if (progress != null && index % 100 == 0)
                        await progress.LoadingColorAssignment(index, total, ct);
                }
            }
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            // The buffer keeps whatever was added before the failure.
            logger.LogError(ex, "Failed to load ColorAssignments: {Message}", ex.Message);
        }
        finally
        {
            // Mark buffer as complete to signal consumers that no more data will be added
            apiDataCache.ColorAssignmentBuffer.CompleteAdding();
        }
        return counter;
    }

    /// <summary>
    /// Fetches the assignments for the products, loads the recipes they reference, and returns how
    /// many recipe DTOs were added.
    /// </summary>
    public async Task<int> LoadRecipesAsync(
        ApiDataCache apiDataCache,
        IEnumerable<Guid> productIds,
        PublishProgressContext? progress = null,
        CancellationToken ct = default)
    {
        int counter = 0;
        try
        {
            ct.ThrowIfCancellationRequested();

            if (progress != null)
                await progress.FetchingColorAssignmentsForRecipes(ct);

            // Makes the same assignment query as LoadColorAssignmentsAsync, separately.
            IList<Domain.AssignmentAggregate.ColorAssignment> colorAssignments = await colorAssignmentService.GetAllAssignmentsPerProducts(productIds.ToList());

            if (progress != null)
                await progress.FetchingRecipeDetails(colorAssignments.Count, ct);

            // Unlike the color assignment load, these Ids are not deduplicated before the call.
            List<Guid> recipeIds = colorAssignments.Select(ca => ca.RecipeId).ToList();
            IList<Domain.RecipeAggregate.PoolRecipeDetails> recipes = await recipeService.GetRecipesDetailsById(recipeIds);

            if (progress != null)
                await progress.MappingRecipes(recipes.Count, ct);

            // Process each recipe
            foreach (Domain.RecipeAggregate.PoolRecipeDetails recipe in recipes)
            {
                // Cancellation is checked before each recipe is mapped.
                ct.ThrowIfCancellationRequested();

                // Map and signal completion immediately
                RecipeApiDto recipeApi = RecipeMapper.Map(recipe, colorAssignments.FirstOrDefault(ca => ca.RecipeId == recipe.Recipe.Id) ?? new Domain.AssignmentAggregate.ColorAssignment());

                // Each recipe is paired with the first assignment that has its Id, found by a
                // linear scan. If there is none, a new default ColorAssignment is passed to the
                // mapper.
                apiDataCache.RecipeBuffer.Add(recipeApi);
                counter++;
            }
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            logger.LogError(ex, "Failed to load Recipes: {Message}", ex.Message);
        }
        finally
        {
            // Mark buffer as complete to signal consumers that no more data will be added
            apiDataCache.RecipeBuffer.CompleteAdding();
        }
        // Equals the number of DTOs in RecipeBuffer added by this call.
        return counter;
    }
}
