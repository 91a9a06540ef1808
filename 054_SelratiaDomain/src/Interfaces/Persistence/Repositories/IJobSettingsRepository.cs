using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.EntitySearchParameters;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Persistence.Repositories;

/// <summary>
/// Job settings repository
/// </summary>
public interface IJobSettingsRepository : IRepository<JobSettings>
{
    /// <summary>
    /// Gets the available job settings.
    /// </summary>
    /// <param name="filterSet">The filter set.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns></returns>
    Task<IList<JobSettings>> GetByFilterAsync(JobSettingsFilterSet filterSet, CancellationToken cancellationToken);
    /// <summary>
    /// Counts the job settings that match the same filter set that GetByFilterAsync takes, so a
    /// caller can size a page before fetching it.
    /// </summary>
    Task<int> CountAsync(JobSettingsFilterSet filterSet, CancellationToken cancellationToken);
    /// <summary>
    /// Gets the available job settings.
    /// </summary>
    /// <param name="filterSet">The filter set.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns></returns>
    IList<JobSettings> GetByFilter(JobSettingsFilterSet filterSet, CancellationToken cancellationToken);
    /// <summary>
    /// Counts matching job settings without blocking on a task. It takes the same filter set as
    /// GetByFilter, so the count and the fetched list agree for one filter.
    /// </summary>
    int Count(JobSettingsFilterSet filterSet, CancellationToken cancellationToken);
}
