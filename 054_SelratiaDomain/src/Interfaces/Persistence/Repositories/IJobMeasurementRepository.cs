using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.EntitySearchParameters;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Persistence.Repositories;

/// <summary>
/// Job measurement repository
/// </summary>
public interface IJobMeasurementRepository : IRepository<JobMeasurement>
{

    /// <summary>
    /// Gets the available items.
    /// </summary>
    /// <param name="filterSet">The <see cref="JobMeasurementFilterSet"/>.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns></returns>
    IList<JobMeasurement> GetByFilter(JobMeasurementFilterSet filterSet, CancellationToken cancellationToken);

    /// <summary>
    /// Counts the available items.
    /// </summary>
    /// <param name="filterSet">The <see cref="JobMeasurementFilterSet"/>.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns></returns>
    Task<int> CountAsync(JobMeasurementFilterSet filterSet, CancellationToken cancellationToken);

    /// <summary>
    /// Counts the available items.
    /// </summary>
    /// <param name="filterSet">The <see cref="JobMeasurementFilterSet"/>.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns></returns>
    int Count(JobMeasurementFilterSet filterSet, CancellationToken cancellationToken);

    /// <summary>
    /// Gets the available items.
    /// </summary>
    /// <param name="filterSet">The <see cref="JobMeasurementFilterSet"/>.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns></returns>
    Task<IList<JobMeasurement>> GetByFilterAsync(JobMeasurementFilterSet filterSet, CancellationToken cancellationToken);
}
