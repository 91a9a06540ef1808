/*
 * Serves IngredientCombiList filter queries and counts by delegating to the generic web-API
 * repository held by the base class. The asynchronous methods forward to its internal filter and
 * count calls. The synchronous variants run those on the thread pool and block until they return.
 */
using Selratia.Domain.DbEntities.JobAggregate.IngredientCombiLists;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Persistence.WebApiPersistence.Client.GenericRepository;

namespace Selratia.Persistence.WebApiPersistence.Client.Repositories;

/// <inheritdoc />
public class IngredientCombiListWebApiRepository : WebApiRepositoryBase<IngredientCombiList>, IIngredientCombiListRepository
{
    public IngredientCombiListWebApiRepository(IEntityWebApiRepository<IngredientCombiList> repository) : base(repository)
    {
    }

    #region Implementation of IIngredientCombiListRepository

    /* ATTENTION: IF USING THIS IN A SERVICE, LOOK AT THE BEST WINDOW COLLECTION POPULATING EXAMPLE TO PREVENT A SOCKET EXHAUSTION */
    /// <inheritdoc />
    public async Task<IList<IngredientCombiList>> GetByFilterAsync(IngredientCombiListFilterSet filterSet, CancellationToken cancellationToken) =>
        await Repository.InternalGetByFilterAsync(filterSet, cancellationToken).ConfigureAwait(false);

    /// <inheritdoc />
    public IList<IngredientCombiList> GetByFilter(IngredientCombiListFilterSet filterSet, CancellationToken cancellationToken)
    {
#pragma warning restore 1998
        // Blocks the calling thread until the pool task finishes. Errors and cancellation surface
        // from Result as an AggregateException, and a token that is already cancelled keeps the
        // task from starting.
        return Task.Run(async () => await GetByFilterAsync(filterSet, cancellationToken), cancellationToken).Result;
    }

    /// <inheritdoc />
    public async Task<int> CountAsync(IngredientCombiListFilterSet filterSet, CancellationToken cancellationToken) =>
        await Repository.InternalCountAsync(filterSet, cancellationToken).ConfigureAwait(false);

    /// <inheritdoc />
    public int Count(IngredientCombiListFilterSet filterSet, CancellationToken cancellationToken)
    {
#pragma warning restore 1998
        // Same blocking pattern as GetByFilter, returning the count from CountAsync for the given
        // filter set.
        return Task.Run(async () => await CountAsync(filterSet, cancellationToken), cancellationToken).Result;
    }

    #endregion
}
