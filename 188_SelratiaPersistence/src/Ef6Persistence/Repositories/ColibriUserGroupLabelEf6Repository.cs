/*
 * Queries user-group labels through the shared entity repository. The base filter gives
 * primary-key predicates, and the label filter set adds optional conditions on the owning group
 * oid and on the label value. Reads open a read-only context that lives only as long as the query.
 * Counts go straight to the repository with no context, no includes and no result limit.
 */
using System.Linq.Expressions;
using Selratia.Domain.DbEntities.UserAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Persistence.Ef6Persistence.Context;
using LinqKit;

namespace Selratia.Persistence.Ef6Persistence.Repositories;

public class ColibriUserGroupLabelEf6Repository(
    IEntityRepository<ColibriUserGroupLabel, Guid> entityRepository, IUserDbConnection userDbConnection)
    : Ef6RepositoryBase<ColibriUserGroupLabel>(entityRepository), IColibriUserGroupLabelRepository
{
    protected override IList<Expression<Func<ColibriUserGroupLabel, bool>>> GetPredicateExpression(FilterSet filterSet,
        CancellationToken cancellationToken)
    {
        return GetPrimaryKeyExpressions(filterSet);
    }

    /// <summary>
    /// Empty, so a full load returns labels without any related entities.
    /// </summary>
    protected override Expression<Func<ColibriUserGroupLabel, object>>[] GetIncludesFull()
    {
        return [];
    }

    private IList<Expression<Func<ColibriUserGroupLabel, bool>>> GetPredicateExpression(
        ColibriUserGroupLabelFilterSet colibriUserGroupLabelFilterSet, CancellationToken cancellationToken)
    {
        // The cast calls the FilterSet override; without it, this private overload would call
        // itself.
        IList<Expression<Func<ColibriUserGroupLabel, bool>>> expressions = GetPredicateExpression(
            (FilterSet)colibriUserGroupLabelFilterSet, cancellationToken);

        Expression<Func<ColibriUserGroupLabel, bool>> ColibriUserGroupOid = GetCollectionExpression(
            colibriUserGroupLabelFilterSet.ColibriUserGroupOids,
            (current, userGroupOid) =>
                PredicateBuilder.Or(current, label => label.ColibriUserGroupOid == userGroupOid));

        // Both sides are compared as int, so a label matches the filter by numeric value even if
        // the two declared types differ.
        Expression<Func<ColibriUserGroupLabel, bool>> Labels = GetCollectionExpression(
            colibriUserGroupLabelFilterSet.Labels,
            (current, labelType) =>
                PredicateBuilder.Or(current, label => (int)label.Label == (int)labelType));

        // Both collection predicates are added after the key predicates, and the ref parameter
        // lets the helper replace the list.
        AttachToExpressionsAnd(ref expressions, ColibriUserGroupOid);
        AttachToExpressionsAnd(ref expressions, Labels);

        return expressions;
    }

    public async Task<IList<ColibriUserGroupLabel>> GetByFilterAsync(ColibriUserGroupLabelFilterSet filterSet,
        CancellationToken cancellationToken)
    {
        // The context is disposed when the method returns, after the awaited query has finished.
        using var ctx = new ColibriDbContext(userDbConnection.ReadonlyColibriDbConnection);
        return await Repository.GetByFilterAsync<ColibriUserGroupLabel>(
            cancellationToken,
            ctx,
            GetPredicateExpression(filterSet, cancellationToken),
            GetIncludes(filterSet),
            maxResults: filterSet.MaxResults).ConfigureAwait(continueOnCapturedContext: false);
    }

    public async Task<int> CountAsync(ColibriUserGroupLabelFilterSet filterSet, CancellationToken cancellationToken)
    {
        return await Repository.CountAsync(cancellationToken, GetPredicateExpression(filterSet, cancellationToken))
            .ConfigureAwait(false);
    }
}
