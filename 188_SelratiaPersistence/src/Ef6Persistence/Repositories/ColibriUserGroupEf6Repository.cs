/*
 * Queries and saves user groups through the shared entity repository. A filter set becomes a list
 * of predicates: primary keys and names from the base helpers, then optional conditions on group
 * type and member user oids. Reads open their own read-only context unless a caller passes one to
 * the internal overload. The synchronous methods run their async counterparts on the thread pool
 * and block for the result. Every save first awaits the status repository's user-group cache
 * update.
 */
using System.Linq.Expressions;
using Selratia.Domain.DbEntities.UserAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Persistence.Ef6Persistence.Context;
using LinqKit;

namespace Selratia.Persistence.Ef6Persistence.Repositories;

public class
    ColibriUserGroupEf6Repository(
        IEntityRepository<ColibriUserGroup, Guid> entityRepository,
        StatusEf6Repository statusEf6Repository,
        IUserDbConnection userDbConnection) : Ef6RepositoryBase<ColibriUserGroup>(entityRepository),
    IColibriUserGroupRepository
{
    protected override IList<Expression<Func<ColibriUserGroup, bool>>> GetPredicateExpression(FilterSet filterSet,
        CancellationToken cancellationToken)
    {
        return GetPrimaryKeyAndNameExpressions<ColibriUserGroup>(filterSet);
    }

    private IList<Expression<Func<ColibriUserGroup, bool>>> GetPredicateExpression(
        ColibriUserGroupFilterSet colibriUserGroupFilterSet, CancellationToken cancellationToken)
    {
        // The cast selects the protected override that takes FilterSet; without it, overload
        // resolution would pick this more specific private method, which would then call itself
        // without end.
        IList<Expression<Func<ColibriUserGroup, bool>>> expressions = GetPredicateExpression(
            (FilterSet)colibriUserGroupFilterSet,
            cancellationToken);

        Expression<Func<ColibriUserGroup, bool>> userGroups = GetCollectionExpression(
            colibriUserGroupFilterSet.UserGroupTypes,
            (current, type) =>
                PredicateBuilder.Or(current,
                    userGroup => colibriUserGroupFilterSet.UserGroupTypes.Contains(userGroup.Type ?? 0)));

        // Each combining step ORs in a test that the group has a membership row with that user
        // oid, so a group matches when it contains any listed user.
        Expression<Func<ColibriUserGroup, bool>> users = GetCollectionExpression(
            colibriUserGroupFilterSet.UserOids,
            (current, userOid) =>
                PredicateBuilder.Or(current,
                    userGroup => userGroup.ColibriUserGroup_User.Any(u => u.ColibriUserOid == userOid)));

        // The ref parameter lets the helper replace the list instance as well as add to it.
        AttachToExpressionsAnd(ref expressions, userGroups);
        AttachToExpressionsAnd(ref expressions, users);

        return expressions;
    }

    protected override Expression<Func<ColibriUserGroup, object>>[] GetIncludesFull()
    {
        return
        [
            g => g.ColibriUserGroup_Role,
            g => g.ColibriUserGroup_User,
            g => g.ColibriUserGroupLabel
        ];
    }

    public IList<ColibriUserGroup> GetByFilter(ColibriUserGroupFilterSet filterSet, CancellationToken cancellationToken)
    {
        // .Result blocks the caller until the thread-pool task finishes, and a failure surfaces
        // wrapped in an AggregateException.
        return Task.Run(() => GetByFilterAsync(filterSet, cancellationToken)).Result;
    }

    public async Task<IList<ColibriUserGroup>> GetByFilterAsync(ColibriUserGroupFilterSet filterSet,
        CancellationToken cancellationToken)
    {
        // The using declaration disposes the context when the method ends, which is after the
        // awaited query has completed.
        using var ctx = new ColibriDbContext(userDbConnection.ReadonlyColibriDbConnection);
        return await GetByFilterAsync(ctx, filterSet, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
    }
    
    /// <summary>
    /// Lets a caller reuse its own context, so the query runs on that context instead of a new
    /// read-only one.
    /// </summary>
    internal async Task<IList<ColibriUserGroup>> GetByFilterAsync(
        IColibriDbContext ctx,
        ColibriUserGroupFilterSet filterSet,
        CancellationToken cancellationToken)
    {
        return await Repository.GetByFilterAsync<ColibriUserGroup>(
            cancellationToken,
            ctx,
            GetPredicateExpression(filterSet, cancellationToken),
            GetIncludes(filterSet),
            maxResults: filterSet.MaxResults).ConfigureAwait(continueOnCapturedContext: false);
    }

    public async Task<int> CountAsync(ColibriUserGroupFilterSet filterSet, CancellationToken cancellationToken)
    {
        // Uses the same predicates as GetByFilterAsync but passes no context, no includes and no
        // maximum result count.
        return await Repository.CountAsync(cancellationToken, GetPredicateExpression(filterSet, cancellationToken))
            .ConfigureAwait(false);
    }

    public int Count(ColibriUserGroupFilterSet filterSet, CancellationToken cancellationToken)
    {
        return Task.Run(() => CountAsync(filterSet, cancellationToken)).Result;
    }

    public override int Save(ColibriUserGroup entity, CancellationToken cancellationToken)
    {
        // Sends a single entity through the list overload, so the cache update runs on this path
        // too.
        return Save([entity], cancellationToken);
    }

    public override int Save(IList<ColibriUserGroup> entities, CancellationToken cancellationToken)
    {
        // reimplemented to run sync awiat SaveAsync(entities, cancellationToken)
        return Task.Run(() => SaveAsync(entities, cancellationToken), cancellationToken).GetAwaiter().GetResult();
    }

    public override async Task<int> SaveAsync(ColibriUserGroup entity, CancellationToken cancellationToken)
    {
        return await SaveAsync([entity], cancellationToken).ConfigureAwait(false);
    }

    public override async Task<int> SaveAsync(IList<ColibriUserGroup> entities, CancellationToken cancellationToken)
    {
        // This is awaited before the base save, so if it throws, no entity is saved.
        await statusEf6Repository.UpdateColibriUserGroupCacheAsync(cancellationToken).ConfigureAwait(false);

        return await base.SaveAsync(entities, cancellationToken).ConfigureAwait(false);
    }
}
