/*
 * Replaces a product's fast-track recipe and shade pairs. It resolves the collection and product,
 * then finds old pool recipes that match the incoming items by SKU or source id. It unassigns
 * those recipes from the product, deletes the colors they were assigned to if no longer assigned,
 * and deletes the recipes. It then pushes the new shades and recipes through the shade and recipe
 * facades and links each item's shade color to its recipe. Push failures and unmatched items are
 * collected as error strings, not thrown. The forwarding variant runs the same steps and then
 * dispatches the results.
 */
using Selratia.ColorHub.Abstractions.Dtos.FastTrack;
using Selratia.ColorHub.Abstractions.Dtos.FromColibriDtos;
using Selratia.ColorHub.Domain.ProductAggregate;
using Selratia.ColorHub.Exceptions;
using Selratia.ColorHub.Infrastructure.Repositories.Interfaces;
using Selratia.ColorHub.Services.Interfaces;
using Selratia.ColorHub.Tuples;
using Microsoft.Extensions.Logging;

namespace Selratia.ColorHub.Facades;

public class FastTrackFacade
{
    private readonly ICollectionService collectionService;
    private readonly IColorAssignmentService colorAssignmentService;
    private readonly IDispatchRecipeService dispatchRecipeService;
    private readonly IDispatchShadeService dispatchShadeService;
    private readonly ILogger<FastTrackFacade> logger;
    private readonly IColorService colorService;
    private readonly IProductService productService;
    private readonly RecipeFacade recipeFacade;
    /// <summary>
    /// Used only to find the old recipes to remove, by SKU and by source id.
    /// </summary>
    private readonly IPoolRecipeRepository recipeRepository;
    private readonly IRecipeService recipeService;
    private readonly ShadeFacade shadeFacade;

    public FastTrackFacade(
        ILogger<FastTrackFacade> logger,
        ICollectionService collectionService,
        IProductService productService,
        IRecipeService recipeService,
        IColorAssignmentService colorAssignmentService,
        IColorService colorService,
        IDispatchRecipeService dispatchRecipeService,
        IDispatchShadeService dispatchShadeService,
        ShadeFacade shadeFacade,
        RecipeFacade recipeFacade,
        IPoolRecipeRepository recipeRepository)
    {
        this.logger = logger;
        this.collectionService = collectionService;
        this.productService = productService;
        this.recipeService = recipeService;
        this.colorAssignmentService = colorAssignmentService;
        this.colorService = colorService;
        this.dispatchRecipeService = dispatchRecipeService;
        this.dispatchShadeService = dispatchShadeService;
        this.shadeFacade = shadeFacade;
        this.recipeFacade = recipeFacade;
        this.recipeRepository = recipeRepository;
    }



    /// <summary>
    /// Runs in a fixed order: look up, unassign, clean up colors, delete recipes, push, then
    /// assign. A missing collection or product throws before anything is deleted.
    /// </summary>
    public async Task<FastTrackPushRecipeAndShadeResponseDto> PushAndAssignRecipeAndShade(FastTrackRecipeAndShadeRequestDto request,
        CancellationToken ct = default)
    {
        logger.LogDebug("FastTrack - request to push {Number} items", request.Items.Count);

        var collection = await GetFastTrackCollection(request.CollectionId);
        var productDetails = await GetProduct(request.ProductId);

        var recipeIdsToDelete = await FindRecipeIdsToDelete(request);

        var allExistingAssignmentsForThisProductAndTheseRecipes = await colorAssignmentService.GetAssignments(productDetails.Product.Id, recipeIdsToDelete);
        // Keyed by target color, so ToDictionary throws if two existing assignments share the same
        // color id.
        var colorIdRecipeIdPairsToUnAssign = allExistingAssignmentsForThisProductAndTheseRecipes.ToDictionary(r => r.TargetColorId, r => r.RecipeId);
        
        await colorAssignmentService.UnAssignRecipes(productDetails.Product.Id, colorIdRecipeIdPairsToUnAssign);
        
        // The set collapses a color shared by several old recipes into one id, so it is passed to
        // deletion only once.
        var colorsToDelete = new HashSet<Guid>(allExistingAssignmentsForThisProductAndTheseRecipes.Select(a => a.TargetColorId));
        await colorService.DeleteColorsIfNotAssigned(colorsToDelete.ToList());
        
        // Recipes are deleted after their assignments are removed and their colors handled. This
        // leaves no assignment pointing at a deleted recipe.
        var deletedRecipesResult = await recipeService.DeletePoolRecipe(recipeIdsToDelete.ToList());
        logger.LogDebug("Deleted {Num} old recipes", deletedRecipesResult.DeletedRecipes.Count);

        var recipesToPush = request.Items.Select(i => i.Recipe).ToList();
        var colorsToPush = request.Items.Select(i => i.Shade).ToList();


        var pushedShadeResult = await shadeFacade.PushShades(colorsToPush, collection.Id, ct);
        var pushedRecipeResult = await recipeFacade.PushRecipes(recipesToPush);

        var colorAssignmentsToCreate = new List<ColorAssignmentCreationItem>();

        var errors = new List<string>();
        errors.AddRange(pushedShadeResult.ErrorMessages);
        errors.AddRange(pushedRecipeResult.ErrorMessages);

        foreach (var item in request.Items)
        {
            // A recipe the push reports as already existing still counts as a match, so an
            // unchanged recipe can be reassigned. Matching is by the recipe's SourceId.
            var pushedOrUpdatedRecipe = pushedRecipeResult.AcceptedRecipes.FirstOrDefault(i => i.SourceId == item.Recipe.SourceId) ??
                                        pushedRecipeResult.AlreadyExistingRecipes.FirstOrDefault(i => i.SourceId == item.Recipe.SourceId);

            // Shades are looked up only among AddedShades, matching the item's SourceOid against
            // the pushed shade's SourceId.
            var pushedOrUpdatedShade = pushedShadeResult.AddedShades.FirstOrDefault(i => i.SourceId == item.Shade.SourceOid);

            // An unmatched item adds an error and is skipped, and the rest still get assigned. For
            // example, with 3 items where one shade failed to push, 2 assignments are created and
            // the errors hold the push message plus one "Could not find assignation" line.
            if (pushedOrUpdatedRecipe == null || pushedOrUpdatedShade == null)
            {
                errors.Add($"Could not find assignation for item '{item.Recipe.Sku}'/'{item.Shade.Sku}'");
                continue;
            }
        
            colorAssignmentsToCreate.Add(new ColorAssignmentCreationItem(pushedOrUpdatedShade.ColorId, pushedOrUpdatedRecipe.RecipeId));
        }


        // Built from request.ProductId, while the unassignment above used the looked-up product's
        // id.
        var assignmentCreation = new ColorAssignmentCreation(request.ProductId, colorAssignmentsToCreate.ToArray());
        var createdAssignments = await colorAssignmentService.Create(assignmentCreation);
        logger.LogDebug("Created '{Count}' assignments for fast-track", createdAssignments.Count);



        var pushedShades = pushedShadeResult.AddedShades.ToList();
        // The reported recipes are the accepted ones followed by the already existing ones,
        // matching the set used for assignment.
        var pushedRecipes = pushedRecipeResult.AcceptedRecipes.ToList();
        pushedRecipes.AddRange(pushedRecipeResult.AlreadyExistingRecipes);


        var createdOrUpdatedResult = new FastTrackPushRecipeAndShadeResponseDto(pushedShades, pushedRecipes, errors);


        logger.LogDebug("FastTrack - pushed {NumShades} shades and {NumRecipes} recipes",
            createdOrUpdatedResult.CreatedOrUpdatedShades.Count,
            createdOrUpdatedResult.CreatedOrUpdatedRecipes.Count);

        return createdOrUpdatedResult;

    }


    /// <summary>
    /// Unions two repository lookups so a recipe found both by SKU and by source id appears once.
    /// An empty item list gives an empty set.
    /// </summary>
    private async Task<HashSet<Guid>> FindRecipeIdsToDelete(FastTrackRecipeAndShadeRequestDto request)
    {
        var recipeIdsToDelete = new HashSet<Guid>();

        var recipesFromSelratiaBySelratiaCodeStr = await recipeRepository.FindBySkus(request.Items.Select(i => i.Recipe.Sku).ToList());
        recipeIdsToDelete.UnionWith(recipesFromSelratiaBySelratiaCodeStr.Select(r => r.Id));
        
        var recipesFromSelratiaBySourceId = await recipeRepository.FindBySourceIds(request.Items.Select(i => i.Recipe.SourceId).ToList());
        recipeIdsToDelete.UnionWith(recipesFromSelratiaBySourceId.Select(r => r.Id));
        
        return recipeIdsToDelete;
    }



    /// <summary>
    /// Reuses the full push-and-assign flow. Any exception there stops the call before anything is
    /// dispatched.
    /// </summary>
    public async Task<FastTrackPushPushAndForwardRecipeAndShadeResponseDto> PushAndAssignAndForwardRecipeAndShade(FastTrackRecipeAndShadeRequestDto request,
        CancellationToken ct = default)
    {
        logger.LogDebug("FastTrack - request to push and forward {Number} items", request.Items.Count);

        var pushed = await PushAndAssignRecipeAndShade(request, ct);

        // Dispatches every shade and recipe from the push result, including recipes that already
        // existed, shades first and then recipes.
        var forwardedShades = await dispatchShadeService.DispatchShades(pushed.CreatedOrUpdatedShades.ToArray(), ct);
        var forwardedRecipes = await dispatchRecipeService.DispatchRecipes(pushed.CreatedOrUpdatedRecipes.ToArray(), ct);

        // Push errors are carried over unchanged; dispatch results are only added as lists.
        var createdOrUpdatedResult = new FastTrackPushPushAndForwardRecipeAndShadeResponseDto(pushed.CreatedOrUpdatedShades, pushed.CreatedOrUpdatedRecipes,
            forwardedShades.ToList(), forwardedRecipes.ToList(), pushed.Errors);

        logger.LogDebug("FastTrack - forwarded {NumShades} shades and {NumRecipes} recipes",
            createdOrUpdatedResult.ForwardedShades.Count, createdOrUpdatedResult.ForwardedRecipes.Count);

        return createdOrUpdatedResult;
    }




    /// <summary>
    /// Turns a null lookup result into ProductNotFoundException.
    /// </summary>
    private async Task<ProductDetails> GetProduct(Guid productId)
    {
        var productDetails = await productService.GetProductById(productId);
        if (productDetails == null) throw new ProductNotFoundException();
        return productDetails;
    }

    /// <summary>
    /// Turns a null lookup into PwiCollectionNotFoundException, which carries the requested id as a
    /// string.
    /// </summary>
    private async Task<Domain.CollectionAggregate.Collection> GetFastTrackCollection(Guid fastTrackCollectionGuid)
    {
        var collection = await collectionService.GetCollectionById(fastTrackCollectionGuid);
        if (collection == null) throw new PwiCollectionNotFoundException(fastTrackCollectionGuid.ToString());
        return collection;
    }
}
