/*
 * Queries License entities, filtered by the user ids in a LicenseFilterSet. The override for a
 * plain FilterSet yields only primary-key predicates. The private overload takes the base
 * predicates, adds one predicate that ORs the requested user ids, and ANDs it onto the list. The
 * async methods query through Repository, and the sync methods block on them.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.License;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Persistence.Common;
using LinqKit;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Selratia.Persistence.Ef6Persistence.Repositories;

public class LicenseEf6Repository : Ef6RepositoryBase<License>, ILicenseRepository
{
    public LicenseEf6Repository(IEntityRepository<License, Guid> entityRepository)
        : base(entityRepository = entityRepository)
    {
    }


    /// <summary>
    /// Used when only a general FilterSet is known; it filters by primary keys alone.
    /// </summary>
    protected override IList<Expression<Func<License, bool>>> GetPredicateExpression(FilterSet filterSet,
        CancellationToken cancellationToken)
    {
        return GetPrimaryKeyExpressions(filterSet);
    }

    /// <summary>
    /// Chosen by overload resolution whenever the argument's static type is LicenseFilterSet.
    /// Because of base., it runs the base class's implementation rather than the override above.
    /// </summary>
    private IList<Expression<Func<License, bool>>> GetPredicateExpression(LicenseFilterSet filterSet,
        CancellationToken cancellationToken)
    {
        var expressions =
            base.GetPredicateExpression(filterSet, cancellationToken);

        // Each user id is ORed onto the current predicate, so ids x and y give a test that UserId
        // equals x or y.
        var collectionExpressionUserName = GetCollectionExpression<string>(
            filterSet.UserId,
            (current, userName) => current.Or(entity => entity.UserId == userName), false);

        // Passed by ref so the helper can replace the list it adds the user-id predicate to.
        AttachToExpressionsAnd(ref expressions, collectionExpressionUserName);
        return expressions;
    }


    /// <summary>
    /// Licenses load no related entities, so the full include list is empty.
    /// </summary>
    protected override Expression<Func<License, object>>[] GetIncludesFull()
    {
        return new Expression<Func<License, object>>[0];
    }

    #region user specific functions

    public async Task<IList<License>> GetByFilterAsync(LicenseFilterSet filterSet, CancellationToken cancellationToken)
    {
        var predicateExpressions = GetPredicateExpression(filterSet, cancellationToken);
        var includes = GetIncludes(filterSet);

        // MaxResults from the filter caps the rows returned.
        var licensees = await Repository.GetByFilterAsync<License>(cancellationToken, predicateExpressions, includes,
            maxResults: filterSet.MaxResults).ConfigureAwait(false);

        return licensees;
    }

    public IList<License> GetByFilter(LicenseFilterSet filterSet, CancellationToken cancellationToken)
    {
        // Blocks on a Task.Run so the awaits inside do not need the caller's synchronization
        // context; failures surface wrapped in an AggregateException from Result.
        return Task.Run(() => GetByFilterAsync(filterSet, cancellationToken), cancellationToken)
            .Result;
    }

    public async Task<int> CountAsync(LicenseFilterSet filterSet, CancellationToken cancellationToken)
    {
        // Uses the same predicates as GetByFilterAsync but no includes and no MaxResults cap.
        var expressions = GetPredicateExpression(filterSet, cancellationToken);
        return await Repository.CountAsync(cancellationToken, expressions).ConfigureAwait(false);
    }

    public int Count(LicenseFilterSet filterSet, CancellationToken cancellationToken)
    {
        // Blocks the same way as GetByFilter.
        return Task.Run(() => CountAsync(filterSet, cancellationToken), cancellationToken)
            .Result;
    }

    #endregion
}
