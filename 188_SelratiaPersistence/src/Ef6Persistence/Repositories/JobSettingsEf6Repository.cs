/*
 * Repository for JobSettings built on Ef6RepositoryBase. The FilterSet override filters only by
 * primary key. The JobSettingsFilterSet overload builds on that and adds a match against any of
 * the listed color quality ids. The async methods pass predicates, includes and MaxResults to the
 * underlying entity repository. The sync methods run the async ones on the thread pool and block
 * until they finish.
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

public class JobSettingsEf6Repository : Ef6RepositoryBase<JobSettings>, IJobSettingsRepository
{
    #region c'tor

    public JobSettingsEf6Repository(IEntityRepository<JobSettings, Guid> entityRepository) : base(entityRepository) { }

    #endregion c'tor

    #region Overrides of Ef6RepositoryBase<JobSettings>

    protected override IList<Expression<Func<JobSettings, bool>>> GetPredicateExpression(FilterSet filterSet, CancellationToken cancellationToken)
    {
        return GetPrimaryKeyExpressions(filterSet);
    }

    /// <summary>
    /// The cast to FilterSet on the next line is required. Without it, overload resolution picks
    /// this more specific private method again and recurses until the stack overflows.
    /// </summary>
    private IList<Expression<Func<JobSettings, bool>>> GetPredicateExpression(JobSettingsFilterSet filterSet, CancellationToken cancellationToken)
    {
        var expressions = GetPredicateExpression((FilterSet)filterSet, cancellationToken);
        // Folds the ids with Or, so a row matches when ColorQuality.Oid equals any listed id. For
        // example, the ids x and y give Oid == x OR Oid == y.
        var expression = GetCollectionExpression(filterSet.ColorQualityOids,
                                                        (current, colorQualityOid) => current.Or(jobSettings =>
                                                         jobSettings.ColorQuality.Oid.Equals(colorQualityOid)),
                                                        false);
        // The list is passed by ref so the helper can replace or extend it with the collection
        // condition.
        AttachToExpressionsAnd(ref expressions, expression);
        return expressions;
    }

    /// <summary>
    /// Returns no navigation paths, so a full-include request loads no related entities for job
    /// settings.
    /// </summary>
    protected override Expression<Func<JobSettings, object>>[] GetIncludesFull()
    {
        return Array.Empty<Expression<Func<JobSettings, object>>>();
    }

    #endregion Overrides of Ef6RepositoryBase<JobSettings>

    #region Implementation of IJobSettingsRepository

    public async Task<IList<JobSettings>> GetByFilterAsync(JobSettingsFilterSet filterSet, CancellationToken cancellationToken)
    {
        return await Repository.GetByFilterAsync<JobSettings>(cancellationToken,
                                                  predicates: GetPredicateExpression(filterSet, cancellationToken),
                                                  includeProperties: GetIncludes(filterSet),
                                                  maxResults: filterSet.MaxResults).
            ConfigureAwait(continueOnCapturedContext: false);
    }

    /// <summary>
    /// Counts with the same predicates as the query, but without includes or a result limit.
    /// </summary>
    public async Task<int> CountAsync(JobSettingsFilterSet filterSet, CancellationToken cancellationToken)
    {
        return await Repository.CountAsync(cancellationToken, GetPredicateExpression(filterSet, cancellationToken)).
            ConfigureAwait(continueOnCapturedContext: false);
    }

    /// <summary>
    /// Task.Run keeps the awaited continuations off the caller's synchronization context before
    /// Result blocks. Failures surface as an AggregateException, including a token that is already
    /// cancelled before the task starts.
    /// </summary>
    public IList<JobSettings> GetByFilter(JobSettingsFilterSet filterSet, CancellationToken cancellationToken)
    {
        return Task.Run(() => GetByFilterAsync(filterSet, cancellationToken), cancellationToken).Result;
    }

    public int Count(JobSettingsFilterSet filterSet, CancellationToken cancellationToken)
    {
        return Task.Run(() => CountAsync(filterSet, cancellationToken), cancellationToken).Result;
    }

    #endregion Implementation of IJobSettingsRepository
}
