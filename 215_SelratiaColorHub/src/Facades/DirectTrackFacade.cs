/*
 * Replaces the recipes and color assignments that a batch of items brings for one product, and can
 * then dispatch the resulting recipes. The push path loads the product and finds stored recipes
 * whose SKU or source id matches an item. It unassigns those recipes, deletes colors left without
 * assignment and deletes the recipes, then pushes the new recipes through RecipeFacade. Each item
 * is matched to a pushed recipe and to a shade, by shade source id first and by name second, and
 * each match becomes a shade-color-to-recipe assignment. Unmatched items become error messages
 * instead of stopping the batch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.ColorHub.Abstractions.Dtos;
using Selratia.ColorHub.Abstractions.Dtos.DirectTrack;
using Selratia.ColorHub.Abstractions.Dtos.FromColibriDtos;
using Selratia.ColorHub.Domain.AssignmentAggregate;
using Selratia.ColorHub.Domain.ProductAggregate;
using Selratia.ColorHub.Domain.RecipeAggregate;
using Selratia.ColorHub.Exceptions;
using Selratia.ColorHub.Infrastructure.Repositories.Interfaces;
using Selratia.ColorHub.Services.Interfaces;
using Selratia.ColorHub.Tuples;
using Microsoft.Extensions.Logging;

namespace Selratia.ColorHub.Facades;

public class DirectTrackFacade
{
    private readonly IColorAssignmentService colorAssignmentService;
    private readonly IDispatchRecipeService dispatchRecipeService;
    private readonly ILogger<DirectTrackFacade> logger;
    private readonly IColorService colorService;
    private readonly IProductService productService;
    private readonly RecipeFacade recipeFacade;
    private readonly IPoolRecipeRepository recipeRepository;
    private readonly IRecipeService recipeService;
    private readonly IShadeService shadeService;

    public DirectTrackFacade(
        ILogger<DirectTrackFacade> logger,
        IProductService productService,
        IRecipeService recipeService,
        IColorAssignmentService colorAssignmentService,
        IColorService colorService,
        IDispatchRecipeService dispatchRecipeService,
        RecipeFacade recipeFacade,
        IPoolRecipeRepository recipeRepository,
        IShadeService shadeService)
    {
        this.logger = logger;
        this.productService = productService;
        this.recipeService = recipeService;
        this.colorAssignmentService = colorAssignmentService;
        this.colorService = colorService;
        this.dispatchRecipeService = dispatchRecipeService;
        this.recipeFacade = recipeFacade;
        this.recipeRepository = recipeRepository;
        this.shadeService = shadeService;
    }

    /// <summary>
    /// Runs the whole push first, then dispatches every recipe it returned, accepted and already
    /// existing alike; push errors pass through to the response unchanged, and an unknown product
    /// throws before anything is dispatched.
    /// </summary>
    public async Task<DirectTrackPushAndForwardRecipeAndAssignResponseDto> PushAndAssignAndForwardRecipeAndAssign(
        DirectTrackPushRecipeAndAssignRequestDto request,
        CancellationToken ct = default)
    {
        logger.LogDebug("DirectTrack - request to push and forward {Number} items", request.Items.Count);

        var pushed = await PushAndAssignRecipeAndDirectlyAssign(request, ct);

        var aForwardedRecipe = await dispatchRecipeService.DispatchRecipes(pushed.CreatedOrUpdatedRecipes.ToArray(), ct);

        var result = new DirectTrackPushAndForwardRecipeAndAssignResponseDto(pushed.CreatedOrUpdatedRecipes, aForwardedRecipe.ToList(), pushed.Errors);

        logger.LogDebug("DirectTrack - forwarded {NumRecipes} recipes", result.ForwardedRecipes.Count);
        return result;
    }

    public async Task<DirectTrackPushRecipeAndAssignResponseDto> PushAndAssignRecipeAndDirectlyAssign(
        DirectTrackPushRecipeAndAssignRequestDto request,
        CancellationToken ct = default)
    {
        logger.LogDebug("DirectTrack - request to push {NumberItems}", request.Items.Count);

        // Runs before any deletion, so an unknown product id throws ProductNotFoundException with
        // nothing changed.
        var product = await GetProduct(request.ProductId);

        // find the old things that shouldn't be there anymore
        var recipeIdsToDelete = await FindRecipeIdsToDelete(request);

        // delete old assignments
        var allExistingAssignmentsForThisProductAndTheseRecipes = await colorAssignmentService.GetAssignments(product.Product.Id, recipeIdsToDelete);
        // Keyed by target color: ToDictionary throws ArgumentException if two of these assignments
        // share a TargetColorId.
        var toInvalidate = allExistingAssignmentsForThisProductAndTheseRecipes.ToDictionary(r => r.TargetColorId, r => r.RecipeId);
        // Unassigning comes first so that the color and recipe deletions below see these colors
        // and recipes as no longer assigned.
        await colorAssignmentService.UnAssignRecipes(product.Product.Id, toInvalidate);

        // back to business, let's delete unassigned recipe's colors
        var itemsToDeleteColorFor = new HashSet<Guid>(allExistingAssignmentsForThisProductAndTheseRecipes.Select(a => a.TargetColorId));
        // The set passes each color id once even when several removed assignments pointed at it.
        await this.colorService.DeleteColorsIfNotAssigned(itemsToDeleteColorFor.ToList());

        // let's proceed to recipe invalidation
        var deleteResult = await recipeService.DeletePoolRecipe(recipeIdsToDelete.ToList());
        logger.LogDebug("Deleted {Num} old recipes", deleteResult.DeletedRecipes.Count);

        // map recipe request to recipe push
        List<FromColibriRecipeDto> recipesToPush =
            request.Items.Select(i => i.Recipe).OfType<FromColibriRecipeDto>().ToList();

        // push recipe
        var pushedRecipeResult = await recipeFacade.PushRecipes(recipesToPush);

        // create assignment requests
        var assignmentsToCreate = new List<ColorAssignmentCreationItem>();
        var errors = new List<string>();
        // Errors start with the push's own messages, so the response lists push failures and
        // per-item matching failures together.
        errors.AddRange(pushedRecipeResult.ErrorMessages);

        // prepare shades
        var shades = await shadeService.GetShadeBySourceId(request.Items.Select(i => i.StandardSourceId ?? Guid.Empty).ToList());
        // ToDictionary throws if the shade service returns two shades with the same SourceId; the
        // same holds for Name below.
        var sourceIdToShadeDictionary = shades.ToDictionary(i => i.SourceId, j => j);

        var shadesByName = await shadeService.GetShadesByName(request.Items.Select(i => i.StandardSourceName ?? "").ToList());
        var shadeNameToShadeDictionary = shadesByName.ToDictionary(i => i.Name, j => j);

        // assign colors to recipe
        foreach (var fastTrackAssignment in request.Items)
        {
            // An item without a recipe is reported as an error and skipped, so the rest of the
            // batch is still assigned.
            var itemRecipe = fastTrackAssignment.Recipe;
            // Items with a null recipe were already dropped from the push by OfType, so they can
            // only fail here.
            if (itemRecipe == null)
            {
                var message = $"Could not create assignation for item without recipe ({fastTrackAssignment.GetType()}).";
                errors.Add(message);
                logger.LogError(message);
                continue;
            }

            // find recipe in the result pushed
            var pushedRecipe =
                pushedRecipeResult.AcceptedRecipes.FirstOrDefault(i => i.SourceId == itemRecipe.SourceId)
                ?? pushedRecipeResult.AlreadyExistingRecipes.FirstOrDefault(i => i.SourceId == itemRecipe.SourceId);

            // found a recipe with the given source (only in Accepted or in AlreadyExistingRecipes results)
            if (pushedRecipe == null)
            {
                // no recipe, error
                var message = $"Could not create assignation for item '{itemRecipe.SourceName})' ({itemRecipe.Sku}).";
                // Reached when the item's source id is in neither the accepted nor the already
                // existing results, for example when the push rejected that recipe; accepted
                // results are searched first.
                errors.Add(message);
                logger.LogError(message);
                continue;
            }

            // find the shade for the given source
            var shadeSourceId = fastTrackAssignment.StandardSourceId ?? Guid.Empty;
            var shadeName = fastTrackAssignment.StandardSourceName ?? "";

            PosShadeDto? shade;

            // Source id wins over name: an item with StandardSourceId null and StandardSourceName
            // 'X' looks up Guid.Empty, misses unless some shade has that SourceId, then falls back
            // to the shade named 'X'.
            if (!sourceIdToShadeDictionary.TryGetValue(shadeSourceId, out var dictShade))
            {
                if (!shadeNameToShadeDictionary.TryGetValue(shadeName, out var dictNameShade))
                {
                    // no shade, error
                    var message = $"Could not find shade by source '{shadeSourceId}' or name '{shadeName}' for recipe with name '{itemRecipe.SourceName}' / SKU '{fastTrackAssignment.Recipe.Sku}' (source OID: {fastTrackAssignment.Recipe.SourceId}).";
                    errors.Add(message);
                    logger.LogError(message);
                    continue;
                }

                shade = dictNameShade;
            }
            else
            {
                shade = dictShade;
            }

            // found recipe and shade! prepare
            assignmentsToCreate.Add(
                new ColorAssignmentCreationItem
                (
                    shade.ColorId,
                    pushedRecipe.RecipeId
                )
            );
        }

        // create assignments
        var assignments =
            await colorAssignmentService.Create(
                new ColorAssignmentCreation(
                    request.ProductId,
                    assignmentsToCreate.ToArray())
            );
        // Only items that matched both a recipe and a shade were turned into assignments, so this
        // count can be lower than the item count.
        logger.LogDebug("Created '{Count}' assignments for Direct-track", assignments.Count);

        // The response lists accepted recipes followed by already existing ones, the same set the
        // forward path dispatches.
        var allRecipes = pushedRecipeResult.AcceptedRecipes.ToList();
        allRecipes.AddRange(pushedRecipeResult.AlreadyExistingRecipes);
        var result = new DirectTrackPushRecipeAndAssignResponseDto(allRecipes, errors);
        logger.LogDebug("DirectTrack - pushed {NumRecipes} recipes", result.CreatedOrUpdatedRecipes.Count);
        return result;
    }

    /// <summary>
    /// Collects ids of stored recipes that share a SKU or a source id with any item; the set keeps
    /// a recipe matched both ways once. Items without a recipe contribute an empty SKU and
    /// Guid.Empty as search keys.
    /// </summary>
    private async Task<HashSet<Guid>> FindRecipeIdsToDelete(DirectTrackPushRecipeAndAssignRequestDto request)
    {
        // find the old things that shouldn't be there anymore
        var recipeIdsToDelete = new HashSet<Guid>();

        var recipesToInvalidateBySku = await recipeRepository.FindBySkus(request.Items.Select(i => i.Recipe?.Sku ?? "").ToList());
        recipeIdsToDelete.UnionWith(recipesToInvalidateBySku.Select(r => r.Id));
        var recipesToInvalidateBySources = await recipeRepository.FindBySourceIds(request.Items.Select(i => i.Recipe?.SourceId ?? Guid.Empty).ToList());
        recipeIdsToDelete.UnionWith(recipesToInvalidateBySources.Select(r => r.Id));
        return recipeIdsToDelete;
    }

    /// <summary>
    /// Returns the product details or throws ProductNotFoundException when the service returns
    /// null.
    /// </summary>
    private async Task<ProductDetails> GetProduct(Guid productId)
    {
        var savedProduct = await productService.GetProductById(productId);
        if (savedProduct == null)
        {
            throw new ProductNotFoundException();
        }

        return savedProduct;
    }
}
