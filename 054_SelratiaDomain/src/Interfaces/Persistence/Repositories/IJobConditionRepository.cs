using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.EntitySearchParameters;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Persistence.Repositories;

/// <summary>
/// Job condition repository
/// </summary>
public interface IJobConditionRepository : IRepository<JobCondition>
{
    /// <summary>
    /// Gets the available items asynchronous.
    /// </summary>
    /// <param name="filterSet">The <see cref="JobConditionFilterSet"/>.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns></returns>
    Task<IList<JobCondition>> GetByFilterAsync(JobConditionFilterSet filterSet, CancellationToken cancellationToken);

    /// <summary>
    /// Counts the available items.
    /// </summary>
    /// <param name="filterSet">The <see cref="JobConditionFilterSet"/>.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns></returns>
    Task<int> CountAsync(JobConditionFilterSet filterSet, CancellationToken cancellationToken);

    /// <summary>
    /// Gets the available items.
    /// </summary>
    /// <param name="filterSet">The <see cref="JobConditionFilterSet"/>.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns></returns>
    IList<JobCondition> GetByFilter(JobConditionFilterSet filterSet, CancellationToken cancellationToken);

    /// <summary>
    /// Counts the available items.
    /// </summary>
    /// <param name="filterSet">The <see cref="JobConditionFilterSet"/>.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns></returns>
    int Count(JobConditionFilterSet filterSet, CancellationToken cancellationToken);
}
