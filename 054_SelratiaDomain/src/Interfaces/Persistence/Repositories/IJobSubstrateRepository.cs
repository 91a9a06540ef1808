using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.EntitySearchParameters;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Persistence.Repositories;

/// <summary>
/// Job substrate repository interface
/// </summary>
public interface IJobSubstrateRepository : IRepository<JobSubstrate>
{
    /// <summary>
    /// Gets available items asynchronous.
    /// </summary>
    /// <param name="filterSet">The <see cref="FilterSet"/>.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns></returns>
    Task<IList<JobSubstrate>> GetByFilterAsync(FilterSet filterSet, CancellationToken cancellationToken);

    /// <summary>
    /// Gets available items.
    /// </summary>
    /// <param name="filterSet">The <see cref="FilterSet"/>.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns></returns>
    IList<JobSubstrate> GetByFilter(FilterSet filterSet, CancellationToken cancellationToken);
}
