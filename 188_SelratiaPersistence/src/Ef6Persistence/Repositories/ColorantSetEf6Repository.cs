/*
 * Reads and saves colorant sets through a generic entity repository, choosing which related
 * ingredient and expert data to load from filter flags. Each read opens a context on the user's
 * read-only connection and runs the filtered query with an include list. Depending on the flags,
 * it then loads the samples of the sets' ingredients into that same context and calls RearrangeAll
 * on the results. Every synchronous read and count runs its async counterpart on the thread pool
 * and blocks on the result. Saves go through the base class and then refresh the colorant-set
 * cache held by the status repository.
 */
namespace Selratia.Persistence.Ef6Persistence.Repositories;

using System.Linq.Expressions;
using Domain.DbEntities.ColorantSetAggregate;
using Domain.DomainMethods.ColorantSetAggregate;
using Domain.EntitySearchParameters;
using Domain.Interfaces.Persistence;
using Domain.Interfaces.Persistence.Repositories;
using Context;

public class ColorantSetEf6Repository(
    IEntityRepository<ColorantSet, Guid> entityRepository,
    StatusEf6Repository statusEf6Repository,
    SampleEf6Repository sampleEf6Repository,
    IUserDbConnection userDbConnection)
    : Ef6RepositoryBase<ColorantSet>(entityRepository), IColorantSetRepository
{
    /// <summary>
    /// The status repository holds the colorant-set cache that every Save and SaveAsync overload
    /// refreshes after writing.
    /// </summary>
    private readonly StatusEf6Repository statusEf6Repository = statusEf6Repository;
    private readonly SampleEf6Repository sampleEf6Repository = sampleEf6Repository;
    private readonly IUserDbConnection userDbConnection = userDbConnection;

    public override async Task<IList<ColorantSet>> GetByFilterAsync(FilterSet filterSet,
        CancellationToken cancellationToken)
    {
        // A context is opened per call on the read-only connection and disposed when the method
        // returns; it stays alive through LoadSamplesAsync so the full samples land in the same
        // context as the colorant sets.
        using var ctx = new ColibriDbContext(userDbConnection.ReadonlyColibriDbConnection);
        var colorantSets = await Repository.GetByFilterAsync<ColorantSet>(
            cancellationToken,
            ctx,
            GetPredicateExpression(filterSet, cancellationToken),
            GetIncludes(filterSet),
            null,
            null,
            filterSet.MaxResults).ConfigureAwait(false);

        // Navigation reads skip both sample loading and rearranging, returning the sets just as
        // queried.
        if (!filterSet.ForNavigation)
        {
            await LoadSamplesAsync(ctx, colorantSets, cancellationToken).ConfigureAwait(false);
            colorantSets.RearrangeAll();
        }

        return colorantSets;
    }

    public override IList<ColorantSet> GetByFilter(FilterSet filterSet, CancellationToken cancellationToken)
    {
        // Runs the async overload on a thread-pool thread and blocks; a failure surfaces as an
        // AggregateException from Result.
        return Task.Run(() => GetByFilterAsync(filterSet, cancellationToken)).Result;
    }

    public override async Task<ColorantSet?> GetSingleAsync(Guid id, CancellationToken cancellationToken)
    {
        // The argument's static type is ColorantSetFilterSet, so the overload taking that type is
        // chosen over the FilterSet one; an id with no match gives an empty list and so null.
        return (await GetByFilterAsync(new ColorantSetFilterSet(id), cancellationToken)
            .ConfigureAwait(false))?.FirstOrDefault();
    }

    public override ColorantSet? GetSingle(Guid id, CancellationToken cancellationToken)
    {
        return Task.Run(() => GetSingleAsync(id, cancellationToken)).Result;
    }

    public override async Task<IList<ColorantSet>> GetAllAsync(CancellationToken cancellationToken)
    {
        // A plain FilterSet selects the general overload above rather than the
        // ColorantSetFilterSet one.
        return await GetByFilterAsync(new FilterSet(), cancellationToken).ConfigureAwait(false);
    }

    public override IList<ColorantSet> GetAll(CancellationToken cancellationToken)
    {
        return Task.Run(() => GetAllAsync(cancellationToken)).Result;
    }

    public async Task<IList<ColorantSet>> GetByFilterAsync(ColorantSetFilterSet filterSet,
        CancellationToken cancellationToken)
    {
        using var ctx = new ColibriDbContext(userDbConnection.ReadonlyColibriDbConnection);
        // ExcludeCalibrationSample is passed inverted, so GetIncludes receives whether calibration
        // data is wanted.
        var colorantSets = await Repository.GetByFilterAsync<ColorantSet>(
            cancellationToken,
            ctx,
            GetPredicateExpression(filterSet, cancellationToken),
            GetIncludes(filterSet.ForNavigation, filterSet.IncludeIngredientOnly, filterSet.IncludesForRecipeOnly,
                !filterSet.ExcludeCalibrationSample, filterSet.ExcludeIngredients),
            null,
            null,
            filterSet.MaxResults
        ).ConfigureAwait(false);

        // Samples load only when all five flags are off, so any narrowed or navigation read skips
        // them.
        if (!filterSet.ForNavigation && !filterSet.ExcludeCalibrationSample && !filterSet.ExcludeIngredients &&
            !filterSet.IncludesForRecipeOnly && !filterSet.IncludeIngredientOnly)
        {
            await LoadSamplesAsync(ctx, colorantSets, cancellationToken).ConfigureAwait(false);
        }

        // Rearranging does not depend on sample loading. For example, with IncludeIngredientOnly
        // set, only ingredients are loaded and no samples, yet the sets are still rearranged
        // unless SkipReArrange is set.
        if (!filterSet.ForNavigation && !filterSet.SkipReArrange)
        {
            colorantSets.RearrangeAll();
        }

        return colorantSets;
    }

    public IList<ColorantSet> GetByFilter(ColorantSetFilterSet filterSet, CancellationToken cancellationToken)
    {
        // Unlike GetSingle, GetAll and the FilterSet wrapper, this passes the token to Task.Run as
        // well, so a token already cancelled stops the task from being scheduled and Result
        // throws.
        return Task.Run(() => GetByFilterAsync(filterSet, cancellationToken), cancellationToken).Result;
    }

    /// <summary>
    /// Checks run in order and the first match wins: navigation gets no includes, then
    /// ingredient-only, recipe-only, calibration with ingredients, calibration alone, ingredients
    /// alone, and finally none. For example, includeCalibrationSample true with excludeIngredients
    /// true reaches the branch at 148 and loads only the expert-key chain.
    /// </summary>
    private Expression<Func<ColorantSet, object>>[] GetIncludes(bool forNavigation,
        bool includeIngredientOnly,
        bool includeRecipeOnly,
        bool includeCalibrationSample,
        bool excludeIngredients)
    {
        if (forNavigation)
        {
            return [];
        }

        if (includeIngredientOnly)
        {
            return
            [
                s => s.ColorantSetIngredient.Select(t => t.Ingredient)
            ];
        }

        if (includeRecipeOnly)
        {
            return GetIncludesRecipe();
        }

        // This is the same graph as the ingredients-only branch below minus its bare OpticalDatas
        // entry; here OpticalDatas appear only through the SpectrumCondition path.
        if (includeCalibrationSample && !excludeIngredients)
        {
            return
            [
                s => s.ColorantSetExpertGroup.Select(t =>
                    t.ExpertGroup.ExpertGroup_ExpertOption.Select(u =>
                        u.ExpertOption.ExpertOption_ExpertKey.Select(v => v.ExpertKey.Ingredient_ExpertKey))),
                s => s.ColorantSetIngredient.Select(t => t.Ingredient), // Instead of GetFullIncludes()
                s => s.ColorantSetIngredient.Select(t =>
                    t.Ingredient.IngredientCompositions),
                s => s.ColorantSetIngredient.Select(t => t.Ingredient.IngredientCompositions1),
                s => s.ColorantSetIngredient.Select(t => t.Ingredient.OpticalDatas
                    .Select(u => u.SpectrumCondition)),
                s => s.ColorantSetIngredient.Select(t => t.Ingredient.Viscosities),
                s => s.ColorantSetIngredient.Select(t => t.Ingredient.Ingredient_UserGroup_Price),
                s => s.ColorantSetIngredient.Select(t => t.Ingredient.IngredientCalibrations)
            ];
        }

        // Reached only when excludeIngredients is true, so every ingredient path is left out.
        if (includeCalibrationSample)
        {
            return
            [
                s => s.ColorantSetExpertGroup.Select(t =>
                    t.ExpertGroup.ExpertGroup_ExpertOption.Select(u =>
                        u.ExpertOption.ExpertOption_ExpertKey.Select(v => v.ExpertKey.Ingredient_ExpertKey)))
            ];
        }

        // Reached only when calibration data is not wanted; the list still includes
        // IngredientCalibrations.
        if (!excludeIngredients)
        {
            return
            [
                s => s.ColorantSetExpertGroup.Select(t =>
                    t.ExpertGroup.ExpertGroup_ExpertOption.Select(u =>
                        u.ExpertOption.ExpertOption_ExpertKey.Select(v => v.ExpertKey.Ingredient_ExpertKey))),
                s => s.ColorantSetIngredient.Select(t => t.Ingredient), // Instead of GetFullIncludes()
                s => s.ColorantSetIngredient.Select(t =>
                    t.Ingredient.IngredientCompositions),
                s => s.ColorantSetIngredient.Select(t => t.Ingredient.IngredientCompositions1),
                s => s.ColorantSetIngredient.Select(t => t.Ingredient.OpticalDatas),
                s => s.ColorantSetIngredient.Select(t => t.Ingredient.OpticalDatas
                    .Select(u => u.SpectrumCondition)),
                s => s.ColorantSetIngredient.Select(t => t.Ingredient.Viscosities),
                s => s.ColorantSetIngredient.Select(t => t.Ingredient.Ingredient_UserGroup_Price),
                s => s.ColorantSetIngredient.Select(t => t.Ingredient.IngredientCalibrations)
            ];
        }

        // Calibration is not wanted and ingredients are excluded, so no related data is requested.
        return [];
    }

    /// <summary>
    /// This is the recipe set plus IngredientCalibrations; it is reached through GetIncludesFull.
    /// </summary>
    private static Expression<Func<ColorantSet, object>>[] GetIncludesEditor()
    {
        return
        [
            s => s.ColorantSetExpertGroup.Select(t =>
                t.ExpertGroup.ExpertGroup_ExpertOption.Select(u =>
                    u.ExpertOption.ExpertOption_ExpertKey.Select(v => v.ExpertKey.Ingredient_ExpertKey))),
            s => s.ColorantSetIngredient.Select(t => t.Ingredient), // Instead of GetFullIncludes()
            s => s.ColorantSetIngredient.Select(t => t.Ingredient.IngredientCalibrations),
            s => s.ColorantSetIngredient.Select(t => t.Ingredient.IngredientCompositions),
            s => s.ColorantSetIngredient.Select(t => t.Ingredient.IngredientCompositions1),
            s => s.ColorantSetIngredient.Select(t => t.Ingredient.OpticalDatas),
            s => s.ColorantSetIngredient.Select(t => t.Ingredient.OpticalDatas
                .Select(u => u.SpectrumCondition)),
            s => s.ColorantSetIngredient.Select(t => t.Ingredient.Viscosities),
            s => s.ColorantSetIngredient.Select(t => t.Ingredient.Ingredient_UserGroup_Price)
        ];
    }

    /// <summary>
    /// Same as the editor set but without IngredientCalibrations.
    /// </summary>
    private static Expression<Func<ColorantSet, object>>[] GetIncludesRecipe()
    {
        return
        [
            s => s.ColorantSetExpertGroup.Select(t =>
                t.ExpertGroup.ExpertGroup_ExpertOption.Select(u =>
                    u.ExpertOption.ExpertOption_ExpertKey.Select(v => v.ExpertKey.Ingredient_ExpertKey))),
            s => s.ColorantSetIngredient.Select(t => t.Ingredient), // Instead of GetFullIncludes()
            s => s.ColorantSetIngredient.Select(t =>
                t.Ingredient.IngredientCompositions),
            s => s.ColorantSetIngredient.Select(t => t.Ingredient.IngredientCompositions1),
            s => s.ColorantSetIngredient.Select(t => t.Ingredient.OpticalDatas),
            s => s.ColorantSetIngredient.Select(t => t.Ingredient.OpticalDatas.Select(u => u.SpectrumCondition)),
            s => s.ColorantSetIngredient.Select(t => t.Ingredient.Viscosities),
            s => s.ColorantSetIngredient.Select(t => t.Ingredient.Ingredient_UserGroup_Price)
        ];
    }

    /// <summary>
    /// Serves the FilterSet reads, matching on primary key and name.
    /// </summary>
    protected override IList<Expression<Func<ColorantSet, bool>>> GetPredicateExpression(FilterSet filterSet,
        CancellationToken cancellationToken)
    {
        return GetPrimaryKeyAndNameExpressions<ColorantSet>(filterSet, false);
    }

    /// <summary>
    /// Serves the ColorantSetFilterSet reads and CountAsync, so a count applies the same predicates
    /// but no MaxResults limit.
    /// </summary>
    private IList<Expression<Func<ColorantSet, bool>>> GetPredicateExpression(ColorantSetFilterSet filterSet,
        CancellationToken cancellationToken)
    {
        return GetPredicateExpressionFolderPk<ColorantSet>(filterSet, false, cancellationToken);
    }

    protected override Expression<Func<ColorantSet, object>>[] GetIncludesFull()
    {
        // Load Everything
        return GetIncludesEditor();
    }

    /// <summary>
    /// Counts without opening a context here and without includes or sample loading.
    /// </summary>
    public async Task<int> CountAsync(ColorantSetFilterSet filterSet, CancellationToken cancellationToken)
    {
        return await Repository.CountAsync(
                cancellationToken,
                GetPredicateExpression(filterSet, cancellationToken))
            .ConfigureAwait(false);
    }

    public int Count(ColorantSetFilterSet filterSet, CancellationToken cancellationToken)
    {
        return Task.Run(() => CountAsync(filterSet, cancellationToken), cancellationToken).Result;
    }

    /// <summary>
    /// Returns the base row count plus one when the cache update reports a change; for example, 3
    /// saved rows and a changed cache give 4.
    /// </summary>
    public override async Task<int> SaveAsync(ColorantSet entity, CancellationToken cancellationToken)
    {
        var res = await base.SaveAsync(entity, cancellationToken).ConfigureAwait(false);

        // Update the ColorantSet cache
        var changed = await statusEf6Repository.UpdateColorantSetCacheAsync(cancellationToken).ConfigureAwait(false);

        return res + (changed ? 1 : 0);
    }

    /// <summary>
    /// Returns only the base count; unlike SaveAsync, nothing is added for the cache refresh.
    /// </summary>
    public override int Save(ColorantSet entity, CancellationToken cancellationToken)
    {
        var res = base.Save(entity, cancellationToken);

        // Update the ColorantSet cache
        statusEf6Repository.UpdateColorantSetCache(cancellationToken);

        return res;
    }

    /// <summary>
    /// Counts the same way as the single-entity SaveAsync, with one cache refresh for the whole
    /// list.
    /// </summary>
    public override async Task<int> SaveAsync(IList<ColorantSet> entities, CancellationToken cancellationToken)
    {
        var res = await base.SaveAsync(entities, cancellationToken).ConfigureAwait(false);

        // Update the ColorantSet cache
        var changed = await statusEf6Repository.UpdateColorantSetCacheAsync(cancellationToken).ConfigureAwait(false);

        return res + (changed ? 1 : 0);
    }

    public override int Save(IList<ColorantSet> entities, CancellationToken cancellationToken)
    {
        var res = base.Save(entities, cancellationToken);

        // Update the ColorantSet cache
        statusEf6Repository.UpdateColorantSetCache(cancellationToken);

        return res;
    }

    /// <summary>
    /// Loads in two stages. A navigation query finds the samples linked to the sets' ingredients,
    /// then a query by those sample ids loads them fully through ctx, the context that already
    /// holds the colorant sets. It returns the number of fully loaded samples, or 0 when there are
    /// no ingredients or no samples.
    /// </summary>
    private async Task<int> LoadSamplesAsync(IColibriDbContext ctx, IList<ColorantSet> colorantSets, CancellationToken cancellationToken)
    {
        var csf = new SampleFilterSet();
        // Ingredient ids are gathered from every colorant set; a set with no ingredients adds
        // nothing.
        csf.AddIngredientPks(colorantSets.SelectMany(i => i.ColorantSetIngredient.Select(j => j.IngredientOid)));

        if (csf.IngredientPks.Count == 0)
        {
            return 0;
        }

        // The first query only needs sample ids, so it runs as a navigation read through the
        // sample repository's overload that takes no context.
        csf.ForNavigation = true;
        var csResults = await sampleEf6Repository.GetByFilterAsync(csf, cancellationToken).ConfigureAwait(false);

        if (csResults.Count == 0)
        {
            return 0;
        }

        var fsfull =
            new SampleFilterSet(csResults.Select(i => i.Oid)); // This will have the correct colorantSetOid already to continue the query down the funnel
        // Passing ctx loads the full samples into the colorant sets' context rather than a
        // separate one.
        var csResultsFull = await sampleEf6Repository.GetByFilterAsync(ctx, fsfull, cancellationToken).ConfigureAwait(false);
        return csResultsFull.Count;
    }
}
