using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.EntitySearchParameters;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Persistence.Repositories;

/// <summary>
/// Master standard repository interface.
/// </summary>
public interface IMasterStandardRepository : IRepository<MasterStandard>
{
    /// <summary>
    /// Gets available <see cref="MasterStandard"/> items by filter.
    /// </summary>
    /// <param name="filterSet"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    Task<IList<MasterStandard>> GetByFilterAsync(SampleFilterSet filterSet, CancellationToken cancellationToken);

    /// <summary>
    /// Gets available <see cref="MasterStandard"/> items by filter.
    /// </summary>
    /// <param name="filterSet"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    IList<MasterStandard> GetByFilter(SampleFilterSet filterSet, CancellationToken cancellationToken);

    /// <summary>
    /// Gets the number of available <see cref="MasterStandard"/> items by filter.
    /// </summary>
    /// <param name="filterSet"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    Task<int> CountAsync(SampleFilterSet filterSet, CancellationToken cancellationToken);

    /// <summary>
    /// Gets the number of available <see cref="MasterStandard"/> items by filter.
    /// </summary>
    /// <param name="filterSet"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    int Count(SampleFilterSet filterSet, CancellationToken cancellationToken);
}
