using Selratia.Domain.DbEntities.PatchesChartAggregate;
using Selratia.Domain.EntitySearchParameters;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Persistence.Repositories;

/// <summary>
/// Patches chart repository. Each fetch has a sync and an async form, and each count has a sync and
/// an async form. A fetch and a count given the same filter are meant to agree.
/// </summary>
public interface IPatchesChartRepository : IRepository<PatchesChart>
{

    /// <summary>
    /// Gets available items.
    /// </summary>
    /// <param name="filter"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    Task<IList<PatchesChart>> GetByFilterAsync(PatchesChartFilterSet filter, CancellationToken cancellationToken);

    /// <summary>
    /// Gets available items.
    /// </summary>
    /// <param name="filter"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    IList<PatchesChart> GetByFilter(PatchesChartFilterSet filter, CancellationToken cancellationToken);

    /// <summary>
    /// Counts available items asynchronous.
    /// </summary>
    /// <param name="filterSet">The filter.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns>
    /// The number of available <see cref="PatchesChart"/>
    /// </returns>
    Task<int> CountAsync(PatchesChartFilterSet filterSet, CancellationToken cancellationToken);

    /// <summary>
    /// Gets available items.
    /// </summary>
    /// <param name="filterSet">The filter.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns>
    /// The number of available <see cref="PatchesChart"/>
    /// </returns>
    int Count(PatchesChartFilterSet filterSet, CancellationToken cancellationToken);
}
