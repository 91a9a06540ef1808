using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.EntitySearchParameters;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Persistence.Repositories;

/// <summary>
/// Job measurement meta data repository
/// </summary>
public interface IJobMeasurementMetaDataRepository : IRepository<JobMeasurementMetaData>
{

    /// <summary>
    /// Gets the available items.
    /// </summary>
    /// <param name="filterSet">The <see cref="JobMeasurementMetaDataFilterSet"/>.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns></returns>
    IList<JobMeasurementMetaData> GetByFilter(JobMeasurementMetaDataFilterSet filterSet, CancellationToken cancellationToken);

    /// <summary>
    /// Counts the available items.
    /// </summary>
    /// <param name="filterSet">The <see cref="JobMeasurementMetaDataFilterSet"/>.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns></returns>
    Task<int> CountAsync(JobMeasurementMetaDataFilterSet filterSet, CancellationToken cancellationToken);

    /// <summary>
    /// Counts the available items.
    /// </summary>
    /// <param name="filterSet">The <see cref="JobMeasurementMetaDataFilterSet"/>.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns></returns>
    int Count(JobMeasurementMetaDataFilterSet filterSet, CancellationToken cancellationToken);

    /// <summary>
    /// Gets the available items.
    /// </summary>
    /// <param name="filterSet">The <see cref="JobMeasurementMetaDataFilterSet"/>.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns></returns>
    Task<IList<JobMeasurementMetaData>> GetByFilterAsync(JobMeasurementMetaDataFilterSet filterSet, CancellationToken cancellationToken);
}
