/*
 * Pushes a batch of incoming recipes into the recipe pool. Incoming recipes that match existing
 * ones by SKU or SourceId replace them, and the old recipes' color assignments are moved onto the
 * new recipes. PushRecipeOnly validates and resolves matches first, and returns before any write
 * if either step reports an error. ApplyMatches then captures and deletes the assignments of the
 * replaced recipes, deletes those recipes, stores the batch through RecipeFacade, and has
 * RestoreAssignments recreate the assignments against the new recipe ids, which are found through
 * MatchKey. PushAndForwardRecipeOnly dispatches the stored recipes after a push with no errors,
 * and SimulatePushRecipeOnly reports the likely outcome without writing anything.
 */
using Selratia.ColorHub.Abstractions.Dtos;
using Selratia.ColorHub.Abstractions.Dtos.DirectTrack;
using Selratia.ColorHub.Abstractions.Dtos.FromColibriDtos;
using Selratia.ColorHub.Adapters;
using Selratia.ColorHub.Domain.AssignmentAggregate;
using Selratia.ColorHub.Domain.RecipeAggregate;
using Selratia.ColorHub.Infrastructure.Repositories.Interfaces;
using Selratia.ColorHub.Services.Interfaces;
using Selratia.ColorHub.Services;
using Selratia.ColorHub.Tuples;
using Microsoft.Extensions.Logging;
using System.Linq;
using Selratia.ColorHub.DomainEx;

namespace Selratia.ColorHub.Facades;

public class PushRecipeOnlyFacade
{
    private readonly ILogger<PushRecipeOnlyFacade> logger;
    private readonly IPoolRecipeRepository recipeRepository;
    private readonly IRecipeService recipeService;
    private readonly RecipeFacade recipeFacade;
    private readonly IColorAssignmentRepository colorAssignmentRepository;
    private readonly IColorAssignmentService colorAssignmentService;
    private readonly IDispatchRecipeService dispatchRecipeService;

    public PushRecipeOnlyFacade(
        ILogger<PushRecipeOnlyFacade> logger,
        IPoolRecipeRepository recipeRepository,
        IRecipeService recipeService,
        RecipeFacade recipeFacade,
        IColorAssignmentRepository colorAssignmentRepository,
        IColorAssignmentService colorAssignmentService,
        IDispatchRecipeService dispatchRecipeService
    )
    {
        this.logger = logger;
        this.recipeRepository = recipeRepository;
        this.recipeService = recipeService;
        this.recipeFacade = recipeFacade;
        this.colorAssignmentRepository = colorAssignmentRepository;
        this.colorAssignmentService = colorAssignmentService;
        this.dispatchRecipeService = dispatchRecipeService;
    }

    /// <summary>
    /// All-or-nothing at the validation stage: if one of three recipes fails validation, none of
    /// them is stored, and the response carries an empty recipe list with every collected message.
    /// </summary>
    public async Task<PushRecipeOnlyResponseDto> PushRecipeOnly(PushRecipeOnlyRequestDto request, CancellationToken ct = default)
    {
        var incomingRecipes = request.Recipes;
        logger.LogDebug("PushRecipeOnly - request to push {Number} recipes", incomingRecipes.Count);

        // Pre-validate everything before changing anything.
        var errors = await FindBlockingErrors(incomingRecipes);
        // Matching runs even when validation has already failed, so the caller gets every blocking
        // error in one response.
        var matchResult = await ResolveMatches(incomingRecipes);
        errors.AddRange(matchResult.Errors);

        if (errors.Count > 0)
        {
            logger.LogDebug("PushRecipeOnly - aborted before any write with {Count} blocking error(s)", errors.Count);
            return new PushRecipeOnlyResponseDto([], errors);
        }

        return await ApplyMatches(incomingRecipes, matchResult, ct);
    }

    /// <summary>
    /// Forwarding depends on every error from the push, including those added during ApplyMatches
    /// such as unrestored assignments. In that case the stored recipes are returned but nothing is
    /// dispatched.
    /// </summary>
    public async Task<PushAndForwardRecipeOnlyResponseDto> PushAndForwardRecipeOnly(PushRecipeOnlyRequestDto request,
        CancellationToken ct = default)
    {
        var result = await PushRecipeOnly(request, ct);

        if (result.Errors.Count > 0)
        {
            return new PushAndForwardRecipeOnlyResponseDto(result.CreatedOrUpdatedRecipes, result.Errors, []);
        }

        var recipesToForward = result.CreatedOrUpdatedRecipes.ToArray();
        var forwardedRecipes = await dispatchRecipeService.DispatchRecipes(recipesToForward, ct);
        logger.LogDebug("PushRecipeOnly - forwarded {Number} recipes", forwardedRecipes.Length);

        return new PushAndForwardRecipeOnlyResponseDto(result.CreatedOrUpdatedRecipes, result.Errors,
            forwardedRecipes.ToList());
    }

    /// <summary>
    /// Stores nothing. Reports what a push of these recipes would do.
    /// </summary>
    public async Task<SimulatePushResponseDto> SimulatePushRecipeOnly(PushRecipeOnlyRequestDto request)
    {
        var incomingRecipes = request.Recipes;
        logger.LogDebug("SimulatePushRecipeOnly - simulating push of {Number} recipes", incomingRecipes.Count);

        var validationFailures = await recipeService.ValidateRecipesForPush(incomingRecipes);
        var matchResult = await ResolveMatches(incomingRecipes);

        var errors = validationFailures.Select(failure => failure.Message).ToList();
        errors.AddRange(matchResult.Errors);

        // Recipes that failed validation are looked up in this set, so they appear only in the
        // failed list and never as accepted or replaced.
        var failedRecipes = validationFailures.Select(failure => failure.Recipe).ToHashSet();

        var accepted = new List<PosRecipeDto>();
        var replaced = new List<PosRecipeDto>();

        foreach (var match in matchResult.Matches)
        {
            if (failedRecipes.Contains(match.Incoming))
            {
                continue;
            }

            var preview = RecipeMapper.MapToPreviewDto(match.Incoming);
            // Any match kind other than Replace counts as a recipe that would be created.
            if (match.Kind == RecipeMatchKind.Replace)
            {
                replaced.Add(preview);
            }
            else
            {
                accepted.Add(preview);
            }
        }

        // Unlike the real push, the simulation returns its previews even when errors exist.
        var failed = validationFailures.Select(failure => RecipeMapper.MapToPreviewDto(failure.Recipe)).ToList();

        logger.LogDebug("SimulatePushRecipeOnly - {Accepted} would be created, {Existing} would be replaced, {Failed} blocked",
            accepted.Count, replaced.Count, failed.Count);
        return new SimulatePushResponseDto(accepted, replaced, failed, errors);
    }

    private async Task<List<string>> FindBlockingErrors(IList<FromColibriRecipeDto> recipes)
    {
        var failures = await recipeService.ValidateRecipesForPush(recipes);
        return failures.Select(failure => failure.Message).ToList();
    }

    /// <summary>
    /// Works out, for every incoming recipe, whether it is a brand new one or the replacement of existing ones.
    /// </summary>
    private async Task<RecipeMatchResult> ResolveMatches(IList<FromColibriRecipeDto> recipes)
    {
        // Blank SKUs and empty SourceIds cannot identify an existing recipe, so they are skipped.
        // Distinct keeps repeated keys out of the lookups.
        var skus = recipes.Where(recipe => !string.IsNullOrWhiteSpace(recipe.Sku))
            .Select(recipe => recipe.Sku!)
            .Distinct()
            .ToList();

        var sourceIds = recipes.Where(recipe => recipe.SourceId != Guid.Empty)
            .Select(recipe => recipe.SourceId)
            .Distinct()
            .ToList();

        // The repository is not queried for an empty key list, and the resolver receives an empty
        // list instead.
        IList<PoolRecipe> existingBySku = skus.Count > 0 ? await recipeRepository.FindBySkus(skus) : new List<PoolRecipe>();
        IList<PoolRecipe> existingBySourceId = sourceIds.Count > 0 ? await recipeRepository.FindBySourceIds(sourceIds) : new List<PoolRecipe>();

        return RecipeMatchResolver.Resolve(recipes, existingBySku, existingBySourceId);
    }

    private async Task<PushRecipeOnlyResponseDto> ApplyMatches(
        IList<FromColibriRecipeDto> recipes, RecipeMatchResult matchResult, CancellationToken ct)
    {
        // The set ensures that an existing recipe matched by several incoming recipes is deleted
        // only once.
        var recipeIdsToReplace = matchResult.Matches
            .SelectMany(match => match.ExistingRecipeIds)
            .ToHashSet();

        // The existing recipes are deleted before the new ones are created, so their assignments are captured first.
        IList<ColorAssignment> capturedAssignments = recipeIdsToReplace.Count > 0
            ? await colorAssignmentRepository.GetAllAssignmentsPerRecipes(recipeIdsToReplace)
            : new List<ColorAssignment>();

        // Copies stay in capturedAssignments for RestoreAssignments, so deleting them here leaves
        // none referring to a recipe deleted below.
        if (capturedAssignments.Count > 0)
        {
            await colorAssignmentRepository.BulkDelete(capturedAssignments);
        }

        if (recipeIdsToReplace.Count > 0)
        {
            DeleteRecipeResponse deleted = await recipeService.DeletePoolRecipe(recipeIdsToReplace.ToList());
            logger.LogDebug("PushRecipeOnly - deleted {Number} replaced recipes", deleted.DeletedRecipes.Count);
        }

        // Errors reported by PushRecipes do not stop the restore step; they are merged with any
        // restore errors in the response.
        var result = await recipeFacade.PushRecipes(recipes);
        var errors = result.ErrorMessages.ToList();

        // Maps each stored recipe back to its incoming one by SKU, or by SourceId when it has no SKU.
        var createdOrUpdated = result.AcceptedRecipes.ToList();
        createdOrUpdated.AddRange(result.AlreadyExistingRecipes);

        // Keys are built the same way as in RestoreAssignments. A recipe with SKU "A" gets
        // "sku:A", and one with a blank SKU gets "oid:" followed by its SourceId. If two stored
        // recipes share a key, the first one's id wins.
        var newRecipeIdByKey = createdOrUpdated
            .GroupBy(recipe => MatchKey(recipe.Sku, recipe.SourceId))
            .ToDictionary(group => group.Key, group => group.First().RecipeId);

        // The errors list is passed in so that restore failures are appended to the push errors.
        await RestoreAssignments(matchResult, capturedAssignments, newRecipeIdByKey, errors);

        logger.LogDebug("PushRecipeOnly - stored {Number} recipes", createdOrUpdated.Count);
        return new PushRecipeOnlyResponseDto(createdOrUpdated, errors);
    }

    /// <summary>
    /// Moves every captured assignment onto the recipe that replaced its own.
    /// </summary>
    private async Task RestoreAssignments(
        RecipeMatchResult matchResult,
        IList<ColorAssignment> capturedAssignments,
        IReadOnlyDictionary<string, Guid> newRecipeIdByKey,
        List<string> errors)
    {
        // Only Replace matches had existing recipes, so only they have captured assignments to
        // move.
        var replacements = matchResult.Matches.Where(m => m.Kind == RecipeMatchKind.Replace).ToList();

        var perProductTuples = new List<(Guid ProductId, Guid TargetColorId, Guid RecipeId)>();
        foreach (var replacement in replacements)
        {
            var key = MatchKey(replacement.Incoming.Sku, replacement.Incoming.SourceId);
            // If the replacing recipe was not stored, its old assignments remain deleted, and only
            // an error message records the loss.
            if (!newRecipeIdByKey.TryGetValue(key, out var newRecipeId))
            {
                var message = $"Recipe '{replacement.Incoming.SourceName}' / SKU '{replacement.Incoming.Sku}' was not stored, " +
                              "so its assignments could not be restored.";
                errors.Add(message);
                logger.LogError(message);
                continue;
            }

            var replacedIds = replacement.ExistingRecipeIds.ToHashSet();
            // Only assignments that belonged to this match's replaced recipes are moved, each
            // pointed at the single new recipe id.
            foreach (var assignment in capturedAssignments.Where(a => replacedIds.Contains(a.RecipeId)))
            {
                perProductTuples.Add((assignment.ProductId, assignment.TargetColorId, newRecipeId));
            }
        }

        // Distinct merges duplicates created when several old recipes are replaced by one. For
        // example, R1 and R2 both assigned to product P with color C, and both replaced by N, give
        // (P, C, N) twice, which becomes one entry. Grouping by product then lets each product get
        // a single Create call.
        var perProduct = perProductTuples.Distinct().ToList().GroupBy(item => item.ProductId);

        foreach (var group in perProduct)
        {
            var targets = group
                .Select(item => new ColorAssignmentCreationItem(targetColorId: item.TargetColorId, recipeId: item.RecipeId))
                .ToArray();

            // Each call receives all target colors and recipe ids for one product.
            var restored = await colorAssignmentService.Create(new ColorAssignmentCreation(group.Key, targets));
            logger.LogDebug("PushRecipeOnly - restored {Number} assignments for product {ProductId}", restored.Count, group.Key);
        }
    }

    /// <summary>
    /// The prefixes keep a SKU key and a SourceId key from ever being equal. A non-blank SKU always
    /// takes precedence over the SourceId.
    /// </summary>
    private static string MatchKey(string? sku, Guid sourceId) =>
        !string.IsNullOrWhiteSpace(sku) ? $"sku:{sku}" : $"oid:{sourceId}";
}
