/*
 * Presents recipes as a view over a result repository. Reads load results and group them into
 * Recipe objects through Recipe.GroupResultsByRecipe, and saves flatten the recipes back into
 * their results. Generic FilterSet queries are converted into a ResultFilterSet first. Each
 * synchronous method runs its async counterpart with Task.Run and blocks on Result, so errors
 * reach the caller wrapped in an AggregateException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Abstractions.ExecutionContexts;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;

namespace Selratia.Persistence.Common;

public abstract class RecipeRepository<T> : IRecipeRepository
    where T : IResultRepository
{
    private readonly T resultRepository;

    protected RecipeRepository(T repository)
    {
        resultRepository = repository;
    }

    public async Task<IList<Recipe>> GetByFilterAsync(ResultFilterSet filter, CancellationToken cancellationToken)
    {
        var results = await resultRepository.GetByFilterAsync(filter, cancellationToken).ConfigureAwait(false);
        // The DataLoadingContext is created after the results are loaded and disposed when the
        // method returns, so it covers only the grouping step.
        using var guardContext = new DataLoadingContext();
        return Recipe.GroupResultsByRecipe(results);
    }

    public IList<Recipe> GetByFilter(ResultFilterSet filter, CancellationToken cancellationToken)
    {
        return Task.Run(() => GetByFilterAsync(filter, cancellationToken), cancellationToken).Result;
    }

    public async Task<IList<Recipe>> GetByFilterAsync(FilterSet filterSet, CancellationToken cancellationToken)
    {
        // Only the primary keys, ForNavigation, Names and WildcardSearch are copied over; no other
        // FilterSet settings reach the result query.
        var resultFilterSet = new ResultFilterSet(filterSet.PrimaryKeys)
        {
            ForNavigation = filterSet.ForNavigation,
            Names = filterSet.Names,
            WildcardSearch = filterSet.WildcardSearch
        };
        return await GetByFilterAsync(resultFilterSet, cancellationToken).ConfigureAwait(false);
    }

    public IList<Recipe> GetByFilter(FilterSet filterSet, CancellationToken cancellationToken)
    {
        return Task.Run(() => GetByFilterAsync(filterSet, cancellationToken), cancellationToken).Result;
    }

    public async Task<Recipe?> GetSingleAsync(Guid oid, CancellationToken cancellationToken)
    {
        // Filters on a single oid and returns the first recipe from the grouping, or null when no
        // results match.
        var filterSet = new ResultFilterSet(new[] { oid });
        var list = await GetByFilterAsync(filterSet, cancellationToken).ConfigureAwait(false);
        return list.FirstOrDefault();
    }

    public Recipe? GetSingle(Guid id, CancellationToken cancellationToken)
    {
        return Task.Run(() => GetSingleAsync(id, cancellationToken), cancellationToken).Result;
    }

    public Task<IList<Recipe>> GetAllAsync(CancellationToken cancellationToken)
    {
        throw new NotImplementedException();
    }

    public IList<Recipe> GetAll(CancellationToken cancellationToken)
    {
        throw new NotImplementedException();
    }

    public async Task<int> SaveAsync(Recipe entity, CancellationToken cancellationToken)
    {
        return await SaveAsync(new List<Recipe>() { entity }, cancellationToken).ConfigureAwait(false);
    }

    public int Save(Recipe entity, CancellationToken cancellationToken)
    {
        return Task.Run(() => SaveAsync(entity, cancellationToken), cancellationToken).Result;
    }

    public async Task<int> SaveAsync(IList<Recipe> entities, CancellationToken cancellationToken)
    {
        // Recipes are not stored themselves; only their results are saved. The returned number is
        // the result repository's count.
        var results = ExtractResults(entities);
        return await resultRepository.SaveAsync(results, cancellationToken).ConfigureAwait(false);
    }

    private static List<Result> ExtractResults(IList<Recipe> entities)
    {
        var results = new List<Result>();
        // A null list becomes an empty result list, which is still passed to the result
        // repository.
        if (entities == null)
        {
            return results;
        }

        foreach (var e in entities)
        {
            // Recipes whose Results is null or empty add nothing.
            if (e.Results is { Count: > 0 })
            {
                results.AddRange(e.Results);
            }
        }

        return results;
    }

    public int Save(IList<Recipe> entities, CancellationToken cancellationToken)
    {
        return Task.Run(() => SaveAsync(entities, cancellationToken), cancellationToken).Result;
    }

    public async Task<int> CountAsync(ResultFilterSet filterSet, CancellationToken cancellationToken)
    {
        // This changes the caller's filter object, which keeps OnlyLastSequence set to true after
        // the call.
        filterSet.OnlyLastSequence = true;
        return await resultRepository.CountAsync(filterSet, cancellationToken).ConfigureAwait(false);
    }

    public int Count(ResultFilterSet filterSet, CancellationToken cancellationToken)
    {
        return Task.Run(() => CountAsync(filterSet, cancellationToken), cancellationToken).Result;
    }

    Task<int> IBaseRepository.CountAsync(FilterSet filterSet, CancellationToken cancellationToken)
    {
        throw new NotImplementedException();
    }

    public int Count(FilterSet filterSet, CancellationToken cancellationToken)
    {
        throw new NotImplementedException();
    }
}
