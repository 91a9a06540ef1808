using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.EntitySearchParameters;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Persistence.Repositories;

/// <summary>
/// Production data repository.
/// </summary>
public interface IProductionDataRepository : IRepository<ProductionData>
{
    /// <summary>
    /// Gets available <see cref="ProductionData"/> items by using a <paramref name="filterSet"/>.
    /// </summary>
    /// <param name="filterSet"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    Task<IList<ProductionData>> GetByFilterAsync(ProductionDataFilterSet filterSet, CancellationToken cancellationToken);

    /// <summary>
    /// Gets available <see cref="ProductionData"/> items by using a <paramref name="filterSet"/>.
    /// </summary>
    /// <param name="filterSet"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    IList<ProductionData> GetByFilter(ProductionDataFilterSet filterSet, CancellationToken cancellationToken);

    /// <summary>
    /// Gets the number of available <see cref="ProductionData"/> items by filter.
    /// </summary>
    /// <param name="filterSet"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    int Count(ProductionDataFilterSet filterSet, CancellationToken cancellationToken);

    /// <summary>
    /// Gets the number of available <see cref="ProductionData"/> items by filter.
    /// </summary>
    /// <param name="filterSet"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    Task<int> CountAsync(ProductionDataFilterSet filterSet, CancellationToken cancellationToken);
}
