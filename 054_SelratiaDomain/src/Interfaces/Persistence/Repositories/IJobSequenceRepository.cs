using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.EntitySearchParameters;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Persistence.Repositories;

/// <summary>
/// Job sequence repository.
/// </summary>
public interface IJobSequenceRepository : IRepository<JobSequence>
{
    /// <summary>
    /// Gets the available <see cref="JobSequence"/> items asynchronous.
    /// </summary>
    /// <param name="filterSet">The <see cref="FilterSet"/>.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns></returns>
    Task<IList<JobSequence>> GetByFilterAsync(JobSequenceFilterSet filterSet, CancellationToken cancellationToken);
    /// <summary>
    /// Counts the available <see cref="JobSequence"/> items asynchronous.
    /// </summary>
    /// <param name="filterSet">The <see cref="FilterSet"/>.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns></returns>
    Task<int> CountAsync(JobSequenceFilterSet filterSet, CancellationToken cancellationToken);

    /// <summary>
    /// Gets the available <see cref="JobSequence"/> items.
    /// </summary>
    /// <param name="filterSet">The <see cref="FilterSet"/>.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns></returns>
    IList<JobSequence> GetByFilter(JobSequenceFilterSet filterSet, CancellationToken cancellationToken);
    /// <summary>
    /// Counts the available <see cref="JobSequence"/> items.
    /// </summary>
    /// <param name="filterSet">The <see cref="FilterSet"/>.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns></returns>
    int Count(JobSequenceFilterSet filterSet, CancellationToken cancellationToken);
}
