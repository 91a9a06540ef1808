using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.EntitySearchParameters;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Persistence.Repositories;

/// <summary>
/// Recipe repository. It is filtered by a result filter set. Each fetch and each count comes in a
/// sync and an async form, and a fetch and a count that use the same filter describe the same set
/// of recipes.
/// </summary>
public interface IRecipeRepository : IRepository<Recipe>
{
    /// <summary>
    /// Gets available <see cref="Recipe"/> items by using a <paramref name="filter"/>.
    /// </summary>
    /// <param name="filter"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    IList<Recipe> GetByFilter(ResultFilterSet filter, CancellationToken cancellationToken);

    /// <summary>
    /// Gets the number of available <see cref="Recipe"/> jobs by using a <paramref name="filterSet"/>.
    /// </summary>
    /// <param name="filterSet"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    int Count(ResultFilterSet filterSet, CancellationToken cancellationToken);

    /// <summary>
    /// Gets available <see cref="Recipe"/> items by using a <paramref name="filter"/>.
    /// </summary>
    /// <param name="filter"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    Task<IList<Recipe>> GetByFilterAsync(ResultFilterSet filter, CancellationToken cancellationToken);

    /// <summary>
    /// Gets the number of available <see cref="Recipe"/> jobs by using a <paramref name="filterSet"/>.
    /// </summary>
    /// <param name="filterSet"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    Task<int> CountAsync(ResultFilterSet filterSet, CancellationToken cancellationToken);
}
