/*
 * Reads and counts TargetMeasurementJobLimit entities through the injected entity repository.
 * Queries can filter by primary keys and by job measurement evaluation oids. Filter and count
 * methods build their predicate list in the private typed GetPredicateExpression overload.
 * GetByFilterAsync then passes that list to the repository together with the filter's includes and
 * MaxResults. GetSingleAsync passes the full include set instead. The synchronous GetByFilter and
 * Count run their async counterparts on the thread pool and block on the result.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using LinqKit;

namespace Selratia.Persistence.Ef6Persistence.Repositories;

[Obsolete("CQP-321 target limits are now stored on the JobCondition")]
public class TargetMeasurementJobLimitEf6Repository : Ef6RepositoryBase<TargetMeasurementJobLimit>, ITargetMeasurementJobLimitRepository
{
    public TargetMeasurementJobLimitEf6Repository(IEntityRepository<TargetMeasurementJobLimit, Guid> entityRepository) : base(entityRepository)
    {
    }

    /// <summary>
    /// With one argument, the GetPredicateExpression call binds to the private typed overload, so
    /// the evaluation-oid criteria apply here. The override needs a token as well and adds only
    /// primary-key criteria.
    /// </summary>
    public async Task<IList<TargetMeasurementJobLimit>> GetByFilterAsync(TargetMeasurementJobLimitFilterSet filter, CancellationToken cancellationToken)
    {
        return await Repository.GetByFilterAsync<TargetMeasurementJobLimit>(cancellationToken, GetPredicateExpression(filter), GetIncludes(filter), null, null, filter.MaxResults, null, null, false).ConfigureAwait(false);
    }

    public IList<TargetMeasurementJobLimit> GetByFilter(TargetMeasurementJobLimitFilterSet filter, CancellationToken cancellationToken)
    {
        // Task.Run moves the async call off the caller's synchronization context before .Result
        // blocks. A failure surfaces wrapped in an AggregateException.
        return Task.Run(() => GetByFilterAsync(filter, cancellationToken), cancellationToken).Result;
    }

    public override async Task<TargetMeasurementJobLimit> GetSingleAsync(Guid oid, CancellationToken cancellationToken)
    {
        // The include set here comes from GetIncludesFull, so it does not depend on any filter.
        return await Repository.GetSingleAsync(cancellationToken, oid, GetIncludesFull()).ConfigureAwait(false);
    }

    /// <summary>
    /// Base-class entry point for a plain FilterSet: only primary-key criteria are built, and the
    /// token goes unused.
    /// </summary>
    protected override IList<Expression<Func<TargetMeasurementJobLimit, bool>>> GetPredicateExpression(FilterSet filterSet, CancellationToken cancellationToken)
    {
        RemoveEmptyGuids(filterSet);

        return GetPrimaryKeyExpressions(filterSet);
    }

    private IList<Expression<Func<TargetMeasurementJobLimit, bool>>> GetPredicateExpression(TargetMeasurementJobLimitFilterSet filterSet)
    {
        RemoveEmptyGuids(filterSet);

        IList<Expression<Func<TargetMeasurementJobLimit, bool>>> predicateExpressions = GetPrimaryKeyExpressions(filterSet);

        // The fold ORs one equality test per oid, so a limit matches when its
        // JobMeasurementEvaluationOid equals any listed value. For example, oids A and B give oid
        // == A || oid == B.
        Expression<Func<TargetMeasurementJobLimit, bool>> criteriaExpression = GetCollectionExpression(filterSet.JobMeasurementEvaluationOids,
            (current, measurementEvaluationOid) => current.Or(m => m.JobMeasurementEvaluationOid == measurementEvaluationOid));

        // The list is passed by ref, so the helper may replace it; the method returns whatever the
        // variable holds after this call.
        AttachToExpressionsAnd(ref predicateExpressions, criteriaExpression);

        return predicateExpressions;
    }

    protected override Expression<Func<TargetMeasurementJobLimit, object>>[] GetIncludesFull()
    {
        return new Expression<Func<TargetMeasurementJobLimit, object>>[]
        {
            qtml => qtml.CustomAttribute
        };
    }

    public async Task<int> CountAsync(TargetMeasurementJobLimitFilterSet filterSet, CancellationToken cancellationToken)
    {
        // This uses the same predicate as GetByFilterAsync, but MaxResults is not passed, so the
        // count is not capped by the filter's limit.
        return await Repository.CountAsync(cancellationToken, GetPredicateExpression(filterSet)).ConfigureAwait(false);
    }

    public int Count(TargetMeasurementJobLimitFilterSet filterSet, CancellationToken cancellationToken)
    {
        return Task.Run(() => CountAsync(filterSet, cancellationToken), cancellationToken).Result;
    }
}
