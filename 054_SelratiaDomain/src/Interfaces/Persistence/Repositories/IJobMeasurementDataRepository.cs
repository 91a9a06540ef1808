using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.EntitySearchParameters;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Persistence.Repositories;

/// <summary>
/// Job measurement data repository
/// </summary>
public interface IJobMeasurementDataRepository : IRepository<JobMeasurementData>
{

    /// <summary>
    /// Gets the available items.
    /// </summary>
    /// <param name="filterSet">The <see cref="JobMeasurementDataFilterSet"/>.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns></returns>
    IList<JobMeasurementData> GetByFilter(JobMeasurementDataFilterSet filterSet, CancellationToken cancellationToken);

    /// <summary>
    /// Counts the available items.
    /// </summary>
    /// <param name="filterSet">The <see cref="JobMeasurementDataFilterSet"/>.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns></returns>
    Task<int> CountAsync(JobMeasurementDataFilterSet filterSet, CancellationToken cancellationToken);

    /// <summary>
    /// Counts the available items.
    /// </summary>
    /// <param name="filterSet">The <see cref="JobMeasurementDataFilterSet"/>.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns></returns>
    int Count(JobMeasurementDataFilterSet filterSet, CancellationToken cancellationToken);

    /// <summary>
    /// Gets the available items.
    /// </summary>
    /// <param name="filterSet">The <see cref="JobMeasurementDataFilterSet"/>.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns></returns>
    Task<IList<JobMeasurementData>> GetByFilterAsync(JobMeasurementDataFilterSet filterSet, CancellationToken cancellationToken);
}
