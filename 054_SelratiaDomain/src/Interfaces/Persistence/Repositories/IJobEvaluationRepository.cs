using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.EntitySearchParameters;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Persistence.Repositories;

/// <summary>
/// Job evaluation repository
/// </summary>
public interface IJobEvaluationRepository : IRepository<JobEvaluation>
{
    /// <summary>
    /// Gets the available items.
    /// </summary>
    /// <param name="filterSet">The <see cref="JobEvaluationFilterSet"/>.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns></returns>
    Task<IList<JobEvaluation>> GetByFilterAsync(JobEvaluationFilterSet filterSet, CancellationToken cancellationToken);

    /// <summary>
    /// Counts the available items.
    /// </summary>
    /// <param name="filterSet">The <see cref="JobEvaluationFilterSet"/>.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns></returns>
    Task<int> CountAsync(JobEvaluationFilterSet filterSet, CancellationToken cancellationToken);

    /// <summary>
    /// Gets the available items.
    /// </summary>
    /// <param name="filterSet">The <see cref="JobEvaluationFilterSet"/>.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns></returns>
    IList<JobEvaluation> GetByFilter(JobEvaluationFilterSet filterSet, CancellationToken cancellationToken);

    /// <summary>
    /// Counts the available items.
    /// </summary>
    /// <param name="filterSet">The <see cref="JobEvaluationFilterSet"/>.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns></returns>
    int Count(JobEvaluationFilterSet filterSet, CancellationToken cancellationToken);
}
