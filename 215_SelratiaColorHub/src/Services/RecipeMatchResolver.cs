using Selratia.ColorHub.Abstractions.Dtos.FromColibriDtos;
using Selratia.ColorHub.Domain.RecipeAggregate;

namespace Selratia.ColorHub.Services;

/// <summary>
/// Describes how an incoming recipe relates to the recipes already stored in the pool.
/// </summary>
public sealed class RecipeMatch
{
    public RecipeMatch(
        FromColibriRecipeDto incoming,
        RecipeMatchKind kind,
        IReadOnlyList<Guid> existingRecipeIds)
    {
        Incoming = incoming;
        Kind = kind;
        ExistingRecipeIds = existingRecipeIds;
    }

    /// <summary>The recipe from the incoming request.</summary>
    public FromColibriRecipeDto Incoming { get; }

    /// <summary>How the incoming recipe relates to the pool.</summary>
    public RecipeMatchKind Kind { get; }

    /// <summary>
    /// Ids of the existing pool recipes this entry matches
    /// (empty when <see cref="Kind"/> is <see cref="RecipeMatchKind.Create"/>).
    /// </summary>
    public IReadOnlyList<Guid> ExistingRecipeIds { get; }
}

/// <summary>
/// Result of resolving an incoming recipe list against the pool.
/// Matching is deterministic and happens before any record is dispatched.
/// The whole push is rejected if <see cref="Errors"/> is not empty.
/// </summary>
public sealed class RecipeMatchResult
{
    public RecipeMatchResult(
        IReadOnlyList<RecipeMatch> matches,
        IReadOnlyList<string> errors)
    {
        Matches = matches;
        Errors = errors;
    }

    /// <summary>One entry per incoming recipe that needs to be applied.</summary>
    public IReadOnlyList<RecipeMatch> Matches { get; }

    /// <summary>
    /// Validation errors (duplicate SKUs, recipes without identifiers, contested replace targets).
    /// When non-empty, <see cref="Matches"/> must not be used.
    /// </summary>
    public IReadOnlyList<string> Errors { get; }

    /// <summary>True when the incoming list failed validation.</summary>
    public bool HasErrors => Errors.Count > 0;
}

/// <summary>
/// Pure matching rules that turn an incoming recipe list into creates, full
/// replaces, or a rejection before any record is touched.
/// <para>
/// A recipe is identified by SKU when its SKU is known. Pool recipes without
/// a SKU may still be matched by source id: a recipe that was pulled before
/// its SKU arrived carries a blank SKU permanently and is reunited with its
/// identity through the Selratia source id instead.
/// Each matched recipe is fully replaced. Matching is computed once for the
/// whole incoming list up front — never per record.
/// </para>
/// <para>
/// Beyond per-record matching, two whole-list conditions reject the push:
/// duplicate SKUs (a SKU names at most one recipe at a time), and an existing
/// recipe that is the replace target of more than one recipe of this push.
/// </para>
/// </summary>
public static class RecipeMatchResolver
{
    /// <summary>
    /// Matches each incoming recipe against the pool snapshot.
    /// </summary>
    /// <param name="incoming">Recipes pushed by Selratia.</param>
    /// <param name="existingBySku">Active pool recipes that already carry a SKU.</param>
    /// <param name="existingBySourceId">Active pool recipes that carry a source id (any SKU state).</param>
    public static RecipeMatchResult Resolve(
        IList<FromColibriRecipeDto> incoming,
        IList<PoolRecipe> existingBySku,
        IList<PoolRecipe> existingBySourceId)
    {
        var errors = new List<string>();
        var matches = new List<RecipeMatch>();

        // A SKU can only name one recipe at a time.
        var duplicateSkus = incoming
            .Where(recipe => !string.IsNullOrWhiteSpace(recipe.Sku))
            .GroupBy(recipe => recipe.Sku!)
            .Where(group => group.Count() > 1)
            .Select(group => group.Key)
            .ToHashSet();

        // One error is added per duplicated SKU, not per occurrence. Three recipes sharing a SKU
        // give one error.
        foreach (var sku in duplicateSkus)
            errors.Add($"SKU '{sku}' appears more than once in the same push. Each SKU must be unique within a request.");

        // Pool snapshot grouped by identifier - built once, no record loop.
        var bySku = existingBySku
            .Where(recipe => !string.IsNullOrWhiteSpace(recipe.Sku))
            .GroupBy(recipe => recipe.Sku!)
            .ToDictionary(group => group.Key, group => group.Select(recipe => recipe.Id).ToList());

        // A Guid.Empty source id means none, so those pool recipes can only be matched by SKU.
        var bySourceId = existingBySourceId
            .Where(recipe => recipe.SourceId != Guid.Empty)
            .GroupBy(recipe => recipe.SourceId)
            .ToDictionary(group => group.Key, group => group.ToList());

        foreach (var recipe in incoming)
        {
            // A whitespace-only SKU counts as absent, the same rule used for the pool.
            var hasSku = !string.IsNullOrWhiteSpace(recipe.Sku);
            var hasSourceId = recipe.SourceId != Guid.Empty;

            // Duplicate-SKU recipes are skipped entirely, so they produce no match and no second
            // error. Their error was already added once per SKU.
            if (hasSku && duplicateSkus.Contains(recipe.Sku!)) continue;

            // A recipe with neither identifier could never be matched again later, so it is
            // rejected instead of created.
            if (!hasSku && !hasSourceId)
            {
                errors.Add($"Recipe '{recipe.SourceName}' cannot be matched or created: neither SKU nor Source-OID provided.");
                continue;
            }

            List<Guid>? existing = null;

            if (hasSku)
            {
                // Matched by SKU; blank-SKU pool recipes fall back to the source id.
                bySku.TryGetValue(recipe.Sku!, out existing);

                // The source-id fallback runs only when no pool recipe carries this SKU. A SKU hit
                // always wins, even if the source id points somewhere else.
                if (existing is null && hasSourceId &&
                    bySourceId.TryGetValue(recipe.SourceId, out var bySourceCandidates))
                {
                    // Only pool recipes with a blank SKU are taken over through the source id. A
                    // stored recipe that already has a different SKU keeps it, and the incoming
                    // one becomes a Create.
                    var immature = bySourceCandidates
                        .Where(stored => string.IsNullOrWhiteSpace(stored.Sku))
                        .Select(stored => stored.Id)
                        .ToList();

                    if (immature.Count > 0)
                        existing = immature;
                }
            }
            else if (hasSourceId && bySourceId.TryGetValue(recipe.SourceId, out var sourceCandidates))
            {
                // Without a SKU, every pool recipe with this source id is a target, whatever its
                // SKU state.
                existing = sourceCandidates.Select(stored => stored.Id).ToList();
            }

            // One incoming recipe may replace several pool recipes when its identifier groups more
            // than one id.
            matches.Add(existing is { Count: > 0 }
                ? new RecipeMatch(recipe, RecipeMatchKind.Replace, existing)
                : new RecipeMatch(recipe, RecipeMatchKind.Create, Array.Empty<Guid>()));
        }

        // A pool id claimed by two Replace matches is contested. Example: incoming A matches pool
        // id X by SKU and incoming B matches X by source id, so X is counted twice and both A and
        // B are rejected.
        var contestedRecipeIds = matches
            .Where(match => match.Kind == RecipeMatchKind.Replace)
            .SelectMany(match => match.ExistingRecipeIds)
            .GroupBy(id => id)
            .Where(group => group.Count() > 1)
            .Select(group => group.Key)
            .ToHashSet();

        if (contestedRecipeIds.Count > 0)
        {
            // An incoming recipe gets one error even if several of its targets are contested.
            foreach (var match in matches.Where(m => m.ExistingRecipeIds.Any(contestedRecipeIds.Contains)))
                errors.Add($"Recipe '{match.Incoming.SourceName}' / SKU '{match.Incoming.Sku}' matches an existing recipe that is also claimed by another recipe in this push.");

            // Both sides of a contest are dropped from Matches, not just the later one, so list
            // order never decides who wins.
            matches.RemoveAll(match => match.ExistingRecipeIds.Any(contestedRecipeIds.Contains));
        }

        // Matches may be non-empty even when there are errors. Callers must check HasErrors first.
        return new RecipeMatchResult(matches, errors);
    }
}
