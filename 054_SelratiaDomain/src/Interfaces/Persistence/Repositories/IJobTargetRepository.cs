using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.EntitySearchParameters;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Persistence.Repositories;

/// <summary>
/// Job target repository.
/// </summary>
public interface IJobTargetRepository : IRepository<JobTarget>
{
    /// <summary>
    /// Gets the available <see cref="JobTarget"/> items asynchronous.
    /// </summary>
    /// <param name="filterSet">The <see cref="JobSequenceFilterSet"/>.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns></returns>
    Task<IList<JobTarget>> GetByFilterAsync(JobSequenceFilterSet filterSet, CancellationToken cancellationToken);
    /// <summary>
    /// Counts the available <see cref="JobTarget"/> items asynchronous.
    /// </summary>
    /// <param name="filterSet">The <see cref="JobSequenceFilterSet"/>.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns></returns>
    Task<int> CountAsync(JobSequenceFilterSet filterSet, CancellationToken cancellationToken);

    /// <summary>
    /// Gets the available <see cref="JobTarget"/> items.
    /// </summary>
    /// <param name="filterSet">The <see cref="JobSequenceFilterSet"/>.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns></returns>
    IList<JobTarget> GetByFilter(JobSequenceFilterSet filterSet, CancellationToken cancellationToken);
    /// <summary>
    /// Counts the available <see cref="JobTarget"/> items.
    /// </summary>
    /// <param name="filterSet">The <see cref="JobSequenceFilterSet"/>.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns></returns>
    int Count(JobSequenceFilterSet filterSet, CancellationToken cancellationToken);
}
