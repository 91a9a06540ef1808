/*
 * Extends the generic repository for TargetMeasurementJobLimit with reads and counts filtered by a
 * TargetMeasurementJobLimitFilterSet. Here the blocking methods are declared before their
 * awaitable counterparts.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.EntitySearchParameters;

namespace Selratia.Domain.Interfaces.Persistence.Repositories;

/// <summary>
/// The whole interface is marked obsolete, and its message directs callers to JobCondition for
/// target limits, so new code should not depend on it.
/// </summary>
[Obsolete("CQP-321 target limits are now stored on the JobCondition")]
public interface ITargetMeasurementJobLimitRepository : IRepository<TargetMeasurementJobLimit>
{
    IList<TargetMeasurementJobLimit> GetByFilter(TargetMeasurementJobLimitFilterSet filter, CancellationToken cancellationToken);
    int Count(TargetMeasurementJobLimitFilterSet filterSet, CancellationToken cancellationToken);

    Task<IList<TargetMeasurementJobLimit>> GetByFilterAsync(TargetMeasurementJobLimitFilterSet filter, CancellationToken cancellationToken);
    Task<int> CountAsync(TargetMeasurementJobLimitFilterSet filterSet, CancellationToken cancellationToken);
}
