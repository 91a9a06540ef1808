/*
 * Queries Role entities through the EF6 repository base, filtering by primary key and name plus
 * optional user-group membership, and eagerly loading each role's RolePermission navigation.
 * Public filtered reads open their own context on the read-only connection from IUserDbConnection;
 * the internal overload lets other persistence code supply a context. Counts go through the base
 * repository without a context, and the synchronous methods wrap the async ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.DbEntities.UserAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Persistence.Ef6Persistence.Context;
using LinqKit;

namespace Selratia.Persistence.Ef6Persistence.Repositories;

public class RoleEf6Repository : Ef6RepositoryBase<Role>, IRoleRepository
{
    /// <summary>
    /// Source of the read-only connection that each public filtered read opens.
    /// </summary>
    private readonly IUserDbConnection userDbConnection;

    public RoleEf6Repository(IEntityRepository<Role, Guid> entityRepository, IUserDbConnection userDbConnection) : base(entityRepository)
    {
        this.userDbConnection = userDbConnection;
    }

    protected override Expression<Func<Role, object>>[] GetIncludesFull()
    {
        return new Expression<Func<Role, object>>[]
        {
            role => role.RolePermission
        };
    }

    /// <summary>
    /// The generic FilterSet path builds only the key and name predicates; the false argument is
    /// passed unchanged to the base helper.
    /// </summary>
    protected override IList<Expression<Func<Role, bool>>> GetPredicateExpression(FilterSet filterSet, CancellationToken cancellationToken)
    {
        return GetPrimaryKeyAndNameExpressions<Role>(filterSet, false);
    }

    /// <summary>
    /// Overload resolution picks this overload over the override whenever a RoleFilterSet is
    /// passed. base.GetPredicateExpression runs Ef6RepositoryBase's own implementation, not the
    /// override above.
    /// </summary>
    private IList<Expression<Func<Role, bool>>> GetPredicateExpression(RoleFilterSet filterSet, CancellationToken cancellationToken)
    {
        var expressions = base.GetPredicateExpression(filterSet, cancellationToken);

        // Adds one Or term per oid. With oids {A, B}, a role matches when any of its
        // ColibriUserGroupRole rows has oid A or B.
        var colibriUserGroupRoleExpression = GetCollectionExpression(filterSet.ColibriUserGroupOids, (current, colibriUserGroupOid) => PredicateBuilder.Or(current, role => role.ColibriUserGroupRole.Any(colibriUserGroupRole => colibriUserGroupRole.ColibriUserGroupOid ==
                                                                                                                                                                                                                     colibriUserGroupOid)));

        AttachToExpressionsAnd(ref expressions, colibriUserGroupRoleExpression);

        return expressions;
    }

    public async Task<IList<Role>> GetByFilterAsync(RoleFilterSet filterSet, CancellationToken cancellationToken)
    {
        // The context is disposed only after the awaited query completes, because the await sits
        // inside the using block.
        using (IColibriDbContext ctx = new ColibriDbContext(userDbConnection.ReadonlyColibriDbConnection))
        {
            return await GetByFilterAsync(ctx, filterSet, cancellationToken).ConfigureAwait(false);
        }
    }

    /// <summary>
    /// Callers that already hold a context can pass it here, so the query runs on their context
    /// rather than a new read-only one.
    /// </summary>
    internal async Task<IList<Role>> GetByFilterAsync(IColibriDbContext colibriDbContext, RoleFilterSet filterSet, CancellationToken cancellationToken)
    {
        return await Repository.GetByFilterAsync<Role>(cancellationToken, colibriDbContext, GetPredicateExpression(filterSet, cancellationToken), GetIncludesFull(), null, null, filterSet.MaxResults, null).ConfigureAwait(false);
    }

    public IList<Role> GetByFilter(RoleFilterSet filterSet, CancellationToken cancellationToken)
    {
        // Blocks until the query ends. Failures arrive wrapped in AggregateException, and a token
        // that is already cancelled stops the task from starting.
        return Task.Run(() => GetByFilterAsync(filterSet, cancellationToken), cancellationToken).Result;
    }

    public async Task<int> CountAsync(RoleFilterSet filterSet, CancellationToken cancellationToken)
    {
        // Unlike GetByFilterAsync, this opens no context here; it calls the base repository's
        // overload that takes no context.
        return await Repository.CountAsync(cancellationToken, GetPredicateExpression(filterSet, cancellationToken)).ConfigureAwait(false);
    }

    public int Count(RoleFilterSet filterSet, CancellationToken cancellationToken)
    {
        return Task.Run(() => CountAsync(filterSet, cancellationToken), cancellationToken).Result;
    }
}
