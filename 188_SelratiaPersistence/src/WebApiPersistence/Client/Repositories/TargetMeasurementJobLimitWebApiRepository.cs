/*
 * Gives web API access to TargetMeasurementJobLimit entities, adding
 * TargetMeasurementJobLimitFilterSet search and count beside the generic members inherited from
 * the base class. Every call goes to the injected entity repository, and the sync methods run
 * their async twins on the thread pool and block on the result.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Persistence.WebApiPersistence.Client.GenericRepository;

namespace Selratia.Persistence.WebApiPersistence.Client.Repositories;

/// <summary>
/// The Obsolete attribute only makes the compiler warn at each use of this type; behaviour is
/// unchanged.
/// </summary>
[Obsolete("CQP-321 target limits are now stored on the JobCondition")]
public class TargetMeasurementJobLimitWebApiRepository : WebApiRepositoryBase<TargetMeasurementJobLimit>, ITargetMeasurementJobLimitRepository
{
    public TargetMeasurementJobLimitWebApiRepository(IEntityWebApiRepository<TargetMeasurementJobLimit> repository) : base(repository)
    {
    }

    public Task<IList<TargetMeasurementJobLimit>> GetByFilterAsync(TargetMeasurementJobLimitFilterSet filter, CancellationToken cancellationToken)
    {
        
        return Repository.InternalGetByFilterAsync<TargetMeasurementJobLimitFilterSet>(filter, cancellationToken);
    }

    public IList<TargetMeasurementJobLimit> GetByFilter(TargetMeasurementJobLimitFilterSet filter, CancellationToken cancellationToken)
    {
        // If the token is already cancelled, Task.Run never starts the query and Result throws an
        // AggregateException.
        return Task.Run(() => GetByFilterAsync(filter, cancellationToken), cancellationToken).Result;
    }

    public Task<int> CountAsync(TargetMeasurementJobLimitFilterSet filterSet, CancellationToken cancellationToken)
    {
        return Repository.InternalCountAsync(filterSet, cancellationToken);
    }

    public int Count(TargetMeasurementJobLimitFilterSet filterSet, CancellationToken cancellationToken)
    {
        return Task.Run(() => CountAsync(filterSet, cancellationToken), cancellationToken).Result;
    }
}
