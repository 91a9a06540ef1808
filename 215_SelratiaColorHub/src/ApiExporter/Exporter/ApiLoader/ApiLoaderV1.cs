/*
 * Turns product, collection and shade data read through the service interfaces into API DTOs and
 * pushes them into the buffers of an ApiDataCache. Products are loaded in one bulk pass,
 * collections for one product alias, and shades for one collection of one product. Each load
 * method counts the items it adds and calls CompleteAdding on its buffers in a finally block, so
 * whatever reads those buffers learns the stream has ended even after a failure or cancellation.
 * Progress is reported through an optional PublishProgressContext. The default illuminant/observer
 * setting is read once and then shared by every shade load on the same instance.
 */
using System.Runtime.CompilerServices;
using Selratia.ColorHub.ApiExporter.Adapters;
using Selratia.ColorHub.ApiExporter.ApiDtos;
using Selratia.ColorHub.Domain.AssignmentAggregate;
using Selratia.ColorHub.Domain.CanAggregate;
using Selratia.ColorHub.Domain.ColorAggregate;
using Selratia.ColorHub.Domain.CollectionAggregate;
using Selratia.ColorHub.Domain.IngredientAggregate;
using Selratia.ColorHub.Domain.PackageAggregate;
using Selratia.ColorHub.Domain.RecipeAggregate;
using Selratia.ColorHub.Services.Interfaces;
using Microsoft.Extensions.Logging;

namespace Selratia.ColorHub.ApiExporter.Exporter.ApiLoader;

public class ApiLoaderV1
{
    private readonly IAliasesService aliasesService;
    private readonly ICanService canService;
    private readonly ICollectionService collectionService;
    private readonly IColorAssignmentService colorAssignmentService;
    private readonly IColorService colorService;
    private readonly IIngredientService ingredientService;
    private readonly ILogger<ApiLoaderV1> logger;
    private readonly IRecipeService recipeService;
    private readonly IPosSettingsService settingsService;
    private readonly IShadeAliasService shadeAliasService;
    private readonly IShadeService shadeService;

    public ApiLoaderV1(
        IColorService colorService,
        ICollectionService collectionService,
        IAliasesService aliasesService,
        IColorAssignmentService colorAssignmentService,
        IRecipeService recipeService,
        IIngredientService ingredientService,
        ICanService canService,
        IShadeAliasService shadeAliasService,
        ILogger<ApiLoaderV1> logger,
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
    /// Null until the first GetDefaultIlluminantObserverAsync call; after that the setting is never
    /// re-read for the life of this instance.
    /// </summary>
    private IlluminantObserverEnum? cachedDefaultIllObs;

    private async Task<IlluminantObserverEnum> GetDefaultIlluminantObserverAsync()
    {
        if (cachedDefaultIllObs == null)
        {
            cachedDefaultIllObs = await settingsService.GetDefaultIlluminantObserver();
        }

        return cachedDefaultIllObs.Value;
    }

    /// <summary>
    /// Returns the number of product DTOs added. On cancellation or any other exception the error
    /// propagates, so no count is returned, but both product buffers are still completed.
    /// </summary>
    public async Task<int> LoadProductsAsync(
        ApiDataCache apiDataCache,
        IList<ProductAliasDetail> productAliases,
        PublishProgressContext? progress = null,
        CancellationToken ct = default)
    {
        // total is used only for progress reporting.
        var counter = 0;
        var total = productAliases.Count;
        try
        {
            ct.ThrowIfCancellationRequested();
            if (progress != null)
            {
                await progress.LoadingProductAliases(ct);
            }

            // Maps each product id to its alias id for the per-product lookups below. ToDictionary
            // throws if two aliases share a ProductId.
            var productAliasesDict = productAliases
                .ToDictionary(alias => alias.ProductId, alias => alias.Id);
            var productAliasIds = productAliases.Select(alias => alias.Id).ToList();
            // Ingredient aliases, can aliases, ingredients and cans are each fetched once for all
            // product aliases rather than once per product.
            var allIngredientAliases = await this.aliasesService.GetIngredientAliases(productAliasIds);
            var allCanAliases = await this.aliasesService.GetCanAliases(productAliasIds);
            var allIngredients = await this.ingredientService.GetIngredients(allIngredientAliases
                .Select(ingredientAlias => ingredientAlias.IngredientId).ToList());
            var allCans = await this.canService.GetCans(allCanAliases.Select(canAlias => canAlias.CanId).ToList());

            // Throws on duplicate ids, so the services must return each ingredient and can once.
            var allIngredientsDict = allIngredients.ToDictionary(c => c.Id, c => c);
            var allCansDict = allCans.ToDictionary(c => c.Id, c => c);

            if (progress != null)
            {
                await progress.MappingProducts(total, ct);
            }

            foreach (var aliasDetail in productAliases)
            {
                ct.ThrowIfCancellationRequested();

                // Finds this product's alias id by looking up its product id, then scans every
                // ingredient alias for it. The lookup throws KeyNotFoundException if
                // Entity.Product.Id is not one of the ProductId keys. The scan makes the loop cost
                // products times aliases.
                var mappedIngredientAliases = allIngredientAliases
                    .Where(alias => alias.ProductAliasId ==
                                    productAliasesDict[aliasDetail.Entity.Product.Id]).ToList();
                // Keys each can alias by its Can object. A CanId missing from allCansDict throws
                // KeyNotFoundException. Two aliases of one product that point at the same can
                // throw on the duplicate key.
                var mappedCanAliases = allCanAliases.Where(alias => alias.ProductAliasId ==
                    productAliasesDict[aliasDetail.Entity.Product.Id])
                    .ToList()
                    .ToDictionary(alias => allCansDict[alias.CanId], alias => alias);
                // Same keying for ingredients: a missing ingredient throws, and a repeated
                // ingredient within one product throws.
                var mappedIngredientsAliases = mappedIngredientAliases.ToDictionary(
                    alias => allIngredientsDict[alias.IngredientId], alias => alias);

                var apiDto = ProductApiMapper.Map(
                    aliasDetail,
                    mappedIngredientsAliases,
                    mappedCanAliases);
                // The DTO and its alias id are added in the same order, so the nth entry of
                // ProductAliasIdsBuffer belongs to the nth product DTO.
                apiDataCache.ProductBuffer.Add(apiDto);
                apiDataCache.ProductAliasIdsBuffer.Add(productAliasesDict[aliasDetail.Entity.Product.Id]);

                counter++;
            }
        }
        finally
        {
            // Runs on success, cancellation or error, so readers of these buffers never wait for
            // items that will not come.
            apiDataCache.ProductBuffer.CompleteAdding();
            apiDataCache.ProductAliasIdsBuffer.CompleteAdding();
        }

        return counter;
    }

    /// <summary>
    /// Passes the alias details through unmapped. Its count equals singleShadeAliases.Count unless
    /// Add throws.
    /// </summary>
    public int LoadSingleShades(
        ApiDataCache apiDataCache,
        IList<SingleShadeAliasDetail> singleShadeAliases)
    {
        var counter = 0;
        try
        {
            foreach (var singleShadeAliasDetail in singleShadeAliases)
            {
                apiDataCache.SingleShadeBuffer.Add(singleShadeAliasDetail);
                apiDataCache.SingleShadeAliasIdsBuffer.Add(singleShadeAliasDetail.Id);
                counter++;
            }
        }
        finally
        {
            apiDataCache.SingleShadeBuffer.CompleteAdding();
            apiDataCache.SingleShadeAliasIdsBuffer.CompleteAdding();
        }

        return counter;
    }

    /// <summary>
    /// Emits one shade DTO per color that has aliased shades, plus one per shade without an alias.
    /// Shades whose color has no recipe assignment are skipped and not counted.
    /// </summary>
    public async Task<int> LoadShadesAsync(
        ApiDataCache apiDataCache,
        Guid productId,
        Guid collectionId,
        Guid collectionAliasId,
        PublishProgressContext? progress = null,
        int productIndex = 0,
        int totalProducts = 0,
        int collectionIndex = 0,
        int totalCollections = 0,
        CancellationToken ct = default)
    {
        var defaultIllObs = await GetDefaultIlluminantObserverAsync();
        var counter = 0;
        try
        {
            ct.ThrowIfCancellationRequested();
            // get all shades from the database
            var allShadesForThisCollection =
                await shadeService.GetAllShadesWithColorAssignments(collectionId, productId);
            var allShadeOidsForThisCollection = new HashSet<Guid>(
                allShadesForThisCollection.Select(i => i.Id));

            if (progress != null && totalProducts > 0)
            {
                await progress.V1ProductLoadingShadeAliases(productIndex, totalProducts,
                    allShadesForThisCollection.Count, collectionIndex, totalCollections, ct);
            }


            // get or create alias shade detail with the collection alias id
            var shadeAliasDetails = await this.shadeAliasService.RetrieveAndCreateShadeAliasIfNeededForCollections(
                new Dictionary<Guid, List<Guid>> { { collectionId, [collectionAliasId] } });
            var allShadeOidsWithAliases = new HashSet<Guid>(
                shadeAliasDetails.Select(i => i.Entity.Id));
            // Shades of the collection whose id matches no alias entity. Example: the collection
            // holds shades A, B and C and aliases come back for A and C, so only B is handled by
            // the second loop.
            var allShadeOidsWithoutShadeAliases = new HashSet<Guid>(
                allShadeOidsForThisCollection.Where(i => !allShadeOidsWithAliases.Contains(i)));

            var allShadesForThisCollectionAsDictionary = allShadesForThisCollection
                .ToDictionary(i => i.Id, i => i);
            var allShadesWithoutAliasForThisCollectionAsDictionary = allShadesForThisCollectionAsDictionary
                .Where(i => allShadeOidsWithoutShadeAliases.Contains(i.Key))
                .ToDictionary(i => i.Key, i => i.Value);


            // Get Colors
            var colorIdsFromShadeAliases = new HashSet<Guid>(
                shadeAliasDetails.Select(shade => shade.ColorId));
            var colorIdsFromShadeRgbDtos = new HashSet<Guid>(
                allShadesWithoutAliasForThisCollectionAsDictionary.Values.Select(i => i.ColorId));
            colorIdsFromShadeAliases.UnionWith(colorIdsFromShadeRgbDtos);
            var listOfColorIds = colorIdsFromShadeAliases.ToList();
            if (progress != null && totalProducts > 0)
            {
                await progress.V1ProductLoadingColorsAndRecipes(productIndex, totalProducts,
                    listOfColorIds.Count, collectionIndex, totalCollections, ct);
            }

            var colors = await this.colorService.GetColorsById(listOfColorIds);
            // Distinct removes repeated color objects. Two distinct objects with the same Id would
            // still make ToDictionary throw.
            var colorsDict = colors.Distinct().ToDictionary(color => color.Id, color => color);

            // Get Color Assignment/Recipe
            var recipeAssignments = await this.colorAssignmentService.GetRecipeAssignments(productId, listOfColorIds);

            // Get Recipe Details
            var listOfRecipeIds = recipeAssignments.Values.Select(ra => ra.RecipeId).ToList();
            var recipeDetails = await this.recipeService.GetRecipesDetailsById(listOfRecipeIds);
       
            // Keeps only the first detail per recipe id, so duplicates from the service don't
            // break ToDictionary.
            var recipeDictionary =
                recipeDetails.GroupBy(r => r.Recipe.Id).Select(r => r.First()).ToDictionary(rd => rd.Recipe.Id, rd => rd);

            // Prepare Shade Aliase Api DTO and Shade Api DTO
            foreach (var shadeAliasDetailsGroupedByColor in shadeAliasDetails.GroupBy(i => i.ColorId).ToArray())
            {
                ct.ThrowIfCancellationRequested();
                if (recipeAssignments == null)
                {
                    continue;
                }

                var colorId = shadeAliasDetailsGroupedByColor.Key;
                var shadesForThisColor = shadeAliasDetailsGroupedByColor.ToArray();
                var shadeAliasDetailForColor = shadesForThisColor.FirstOrDefault();
                // Colors with no recipe assignment, or a null one, are skipped and not counted.
                if (shadeAliasDetailForColor == null ||
                    !recipeAssignments.TryGetValue(colorId, out var recipeAssignment) ||
                    recipeAssignment == null)
                {
                    continue;
                }

                // Both lookups throw KeyNotFoundException if the recipe details or the color were
                // not returned. This differs from the second loop, which tolerates a missing
                // color.
                var recipeDetailsForShade = recipeDictionary[recipeAssignment.RecipeId];
                var colorForShade = colorsDict[colorId];
                // OfType drops null results and any mapper result that is not a ShadeAliasApiDto.
                var shadeAliasTuples = shadesForThisColor
                    .Select(ShadeAliasMapper.Map)
                    .OfType<ShadeAliasApiDto>()
                    .ToList();

                var shadeApiDto = ShadeApiMapper.Map(
                    shadeAliasDetailForColor.Entity,
                    colorForShade.Coordinates,
                    recipeDetailsForShade,
                    recipeAssignment,
                    shadeAliasTuples.ToArray(),
                    defaultIllObs);
                apiDataCache.ShadeBuffer.Add(shadeApiDto);
                counter++;
            }

            // Shades without an alias get an empty alias array. Their coordinates come from their
            // own color, or an empty list if that color was not found.
            foreach (var (_, shadeRgbDto) in allShadesWithoutAliasForThisCollectionAsDictionary)
            {
                ct.ThrowIfCancellationRequested();
                if (recipeAssignments == null ||
                    !recipeAssignments.TryGetValue(shadeRgbDto.ColorId, out var recipeAssignment) ||
                    recipeAssignment == null)
                {
                    continue;
                }

                var recipeDetailsForShade = recipeDictionary[recipeAssignment.RecipeId];
                var colorForShade = !colorsDict.TryGetValue(shadeRgbDto.ColorId, out var result)
                    ? new List<ColorCoordinate>()
                    : result.Coordinates;

                var emptyArray = Array.Empty<ShadeAliasApiDto>();

                var shadeApiDto = ShadeApiMapper.Map(
                    shadeRgbDto,
                    colorForShade,
                    recipeDetailsForShade,
                    recipeAssignment,
                    emptyArray,
                    defaultIllObs);
                apiDataCache.ShadeBuffer.Add(shadeApiDto);
                counter++;
            }
        }
        finally
        {
            // Completes ShadeBuffer on every exit from the try block, including cancellation and
            // errors.
            apiDataCache.ShadeBuffer.CompleteAdding();
        }

        return counter;
    }

    /// <summary>
    /// Errors other than cancellation are logged and swallowed, and the method returns the count
    /// reached so far. Cancellation still propagates. totalCollectionsOut acts as an out parameter,
    /// which async methods cannot declare: only index 0 is written, so the array needs at least one
    /// element.
    /// </summary>
    public async Task<int> LoadCollectionsAsync(
        ApiDataCache apiDataCache,
        Guid productAliasId,
        PublishProgressContext? progress = null,
        int productIndex = 0,
        int totalProducts = 0,
        CancellationToken ct = default,
        int[]? totalCollectionsOut = null)
    {
        var counter = 0;
        try
        {
            ct.ThrowIfCancellationRequested();
            if (progress != null && totalProducts > 0)
            {
                await progress.V1ProductLoadingCollectionAliases(productIndex, totalProducts, ct);
            }

            var listOfCollectionAliases = await this.aliasesService.GetCollectionAlias(productAliasId);
            var listOfCollectionIds = listOfCollectionAliases.Select(c => c.CollectionId).ToList();
            var allCollectionsDict = (await this.collectionService.GetCollectionsByIds(listOfCollectionIds))
                .ToDictionary(c => c.Id, c => c);
            var totalCollectionsForProduct = listOfCollectionAliases.Count;
            if (totalCollectionsOut != null)
            {
                // Written before any DTO is mapped, so the caller gets the alias count even if
                // mapping later fails. The count includes aliases whose collection is then
                // skipped.
                totalCollectionsOut[0] = totalCollectionsForProduct;
            }
            foreach (var collectionAlias in listOfCollectionAliases)
            {
                ct.ThrowIfCancellationRequested();
                // Aliases whose collection was not returned are skipped silently and not counted.
                if (allCollectionsDict.TryGetValue(collectionAlias.CollectionId, out var collection))
                {
                    var collectionDto = CollectionApiMapper.Map(collection, collectionAlias);
                    apiDataCache.CollectionBuffer.Add(collectionDto);
                    // Added in step with CollectionBuffer, so the alias ids line up by index with
                    // the collection DTOs.
                    apiDataCache.CollectionAliasIdsBuffer.Add(collectionAlias.Id);
                    counter++;
                }
            }
        }
        catch (Exception exception) when (exception is not OperationCanceledException)
        {
            this.logger.LogError(exception,"{Message}",exception.Message);
        }

        finally
        {
            // Completed even when an error was logged above, so readers see a possibly partial but
            // finished stream.
            apiDataCache.CollectionBuffer.CompleteAdding();
            apiDataCache.CollectionAliasIdsBuffer.CompleteAdding();
        }

        return counter;
    }
}
