/*
 * Repository for JobTarget built on Ef6RepositoryBase. The FilterSet override restricts queries to
 * primary keys. The JobSequenceFilterSet overload starts from the base class predicates and adds a
 * condition over the listed ids. Full-include mode eager-loads the target's measurements with
 * their details, sequence metadata, evaluations and images. The sync methods wrap the async ones
 * through Task.Run and block on Result.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using LinqKit;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Persistence.Ef6Persistence.Repositories;

public class JobTargetEf6Repository : Ef6RepositoryBase<JobTarget>, IJobTargetRepository
{
    #region c'tor

    public JobTargetEf6Repository(IEntityRepository<JobTarget, Guid> entityRepository) : base(entityRepository) { }

    #endregion c'tor

    #region Overrides of Ef6RepositoryBase<JobTarget>

    protected override IList<Expression<Func<JobTarget, bool>>> GetPredicateExpression(FilterSet filterSet, CancellationToken cancellationToken)
    {
        return GetPrimaryKeyExpressions(filterSet);
    }

    /// <summary>
    /// The base call on the next line binds to Ef6RepositoryBase's own implementation, not to the
    /// key-only override in this class.
    /// </summary>
    private IList<Expression<Func<JobTarget, bool>>> GetPredicateExpression(JobSequenceFilterSet filterSet,
                                           CancellationToken cancellationToken)
    {
        IList<Expression<Func<JobTarget, bool>>> expressions = base.GetPredicateExpression(filterSet, cancellationToken);
        // Compares each listed id with the target's own Oid, so a target matches when its Oid
        // equals any id in ColorQualityOids.
        var expression = GetCollectionExpression(filterSet.ColorQualityOids,
                                                 (current, colorQualityOid) => current.Or(jobSequence =>
                                                     jobSequence.Oid.Equals(colorQualityOid)), false);
        AttachToExpressionsAnd(ref expressions, expression);
        return expressions;
    }

    /// <summary>
    /// The measurement paths use Select so that properties, evaluations, metadata and the color
    /// standard are loaded for every measurement in the collection.
    /// </summary>
    protected override Expression<Func<JobTarget, object>>[] GetIncludesFull()
    {
        return new Expression<Func<JobTarget, object>>[]
               {
                   js=>js.Measurements.Select(jobMeasurement=>jobMeasurement.Properties),
                   js=>js.Measurements.Select(jobMeasurement=>jobMeasurement.JobMeasurementEvaluations),
                   js=>js.Measurements.Select(jobMeasurement=>jobMeasurement.JobMeasurementMetaData),
                   js=>js.Measurements.Select(jobMeasurement=>jobMeasurement.ColorStandard),
                   js => js.JobSequenceMetaData,
                   js => js.JobSequenceEvaluations,
                   js => js.Images,
               };
    }

    #endregion Overrides of Ef6RepositoryBase<JobTarget>

    #region Implementation of IJobTargetRepository

    /// <summary>
    /// Predicates, include paths and the result limit all come from the same JobSequenceFilterSet.
    /// </summary>
    public async Task<IList<JobTarget>> GetByFilterAsync(JobSequenceFilterSet filterSet,
                                                                CancellationToken cancellationToken)
    {
        return await Repository.GetByFilterAsync<JobTarget>(cancellationToken,
                                                  predicates: GetPredicateExpression(filterSet, cancellationToken),
                                                  includeProperties: GetIncludes(filterSet),
                                                  maxResults: filterSet.MaxResults).
            ConfigureAwait(continueOnCapturedContext: false);
    }

    /// <summary>
    /// Uses the same predicates as GetByFilterAsync, so the count agrees with an unlimited query.
    /// </summary>
    public async Task<int> CountAsync(JobSequenceFilterSet filterSet, CancellationToken cancellationToken)
    {
        return await Repository.CountAsync(cancellationToken, GetPredicateExpression(filterSet, cancellationToken)).
            ConfigureAwait(continueOnCapturedContext: false);
    }

    /// <summary>
    /// Blocks the calling thread. Any exception, including cancellation, arrives wrapped in an
    /// AggregateException.
    /// </summary>
    public IList<JobTarget> GetByFilter(JobSequenceFilterSet filterSet, CancellationToken cancellationToken)
    {
        return Task.Run(() => GetByFilterAsync(filterSet, cancellationToken), cancellationToken).Result;
    }

    public int Count(JobSequenceFilterSet filterSet, CancellationToken cancellationToken)
    {
        return Task.Run(() => CountAsync(filterSet, cancellationToken), cancellationToken).Result;
    }

    #endregion Implementation of IJobTargetRepository
}
