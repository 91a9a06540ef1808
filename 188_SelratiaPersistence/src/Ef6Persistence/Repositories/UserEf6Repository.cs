/*
 * Queries ColibriUser entities through the base repository. A FilterSet that is a
 * ColibriUserFilterSet goes to the overload that adds a user-group condition to the base
 * primary-key-and-name predicates; a plain FilterSet uses only those predicates. The synchronous
 * methods run their async counterparts with Task.Run and block on Result, so faults arrive wrapped
 * in AggregateException.
 */
using Selratia.Domain.DbEntities.UserAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Persistence.Ef6Persistence.Context;
using LinqKit;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Persistence.Ef6Persistence.Repositories;

public class UserEf6Repository : Ef6RepositoryBase<ColibriUser>, IUserRepository
{
    private readonly IUserDbConnection userDbConnection;

    public UserEf6Repository(IEntityRepository<ColibriUser, Guid> entityRepository, IUserDbConnection userDbConnection)
        : base(entityRepository)
    {
        this.userDbConnection = userDbConnection;
    }

    /// <summary>
    /// The include list for full loads holds the user's group links.
    /// </summary>
    protected override Expression<Func<ColibriUser, object>>[] GetIncludesFull()
    {
        return new Expression<Func<ColibriUser, object>>[]
        {
            u => u.ColibriUserGroupUser
        };
    }

    protected override IList<Expression<Func<ColibriUser, bool>>> GetPredicateExpression(FilterSet filterSet, CancellationToken cancellationToken)
    {
        return GetPrimaryKeyAndNameExpressions<ColibriUser>(filterSet);
    }

    /// <summary>
    /// The lambda ORs a membership test for each group oid onto the running expression, so a user
    /// matches when linked to any listed group. The combined condition is then attached to the base
    /// list, which is passed by reference.
    /// </summary>
    private IList<Expression<Func<ColibriUser, bool>>> GetPredicateExpression(ColibriUserFilterSet colibriUserFilterSet, CancellationToken cancellationToken)
    {
        // The cast selects the FilterSet overload; without it, overload resolution would pick this
        // method again and recurse endlessly.
        var colibriUserExpressions = GetPredicateExpression((FilterSet)colibriUserFilterSet, cancellationToken);

        // with the ColibriUserFilterSet we can filter by UserGroup
        var userGroupExpression = GetCollectionExpression(colibriUserFilterSet.UserGroupOids, (current, userGroupOid) =>
            PredicateBuilder.Or(current, user =>
                user.ColibriUserGroupUser.Any(group => group.ColibriUserGroupOid == userGroupOid)));

        AttachToExpressionsAnd(ref colibriUserExpressions, userGroupExpression);
        return colibriUserExpressions;
    }

    public IList<ColibriUser> GetByFilter(ColibriUserFilterSet filterSet, CancellationToken cancellationToken)
    {
        // Task.Run starts the async method on a thread-pool thread without the caller's
        // synchronization context before Result blocks.
        return Task.Run(() => GetByFilterAsync(filterSet, cancellationToken)).Result;
    }

    public async Task<IList<ColibriUser>> GetByFilterAsync(ColibriUserFilterSet filterSet, CancellationToken cancellationToken)
    {
        using (IColibriDbContext ctx = new ColibriDbContext(this.userDbConnection.ReadonlyColibriDbConnection))
        {
            return await this.GetByFilterAsync(ctx, filterSet, cancellationToken)
                .ConfigureAwait(continueOnCapturedContext: false);
        }
    }

    public override IList<ColibriUser> GetByFilter(FilterSet filterSet, CancellationToken cancellationToken)
    {
        return Task.Run(() => GetByFilterAsync(filterSet, cancellationToken)).Result;
    }

    public override async Task<IList<ColibriUser>> GetByFilterAsync(FilterSet filterSet, CancellationToken cancellationToken)
    {
        // The type test sends a derived filter set to the group-aware path even when the caller
        // holds it as a plain FilterSet.
        if(filterSet is ColibriUserFilterSet colibriUserFilterSet)
        {
            return await this.GetByFilterAsync(colibriUserFilterSet, cancellationToken)
                .ConfigureAwait(continueOnCapturedContext: false);
        }
        
        using (IColibriDbContext ctx = new ColibriDbContext(this.userDbConnection.ReadonlyColibriDbConnection))
        {
            return await this.GetByFilterAsync(ctx, filterSet, cancellationToken)
                .ConfigureAwait(continueOnCapturedContext: false);
        }
    }

    private async Task<IList<ColibriUser>> GetByFilterAsync(IColibriDbContext ctx, FilterSet filterSet, CancellationToken cancellationToken)
    {
        return await Repository.GetByFilterAsync<ColibriUser>(cancellationToken, GetPredicateExpression(filterSet, cancellationToken), 
                GetIncludes(filterSet), null, null, filterSet.MaxResults)
            .ConfigureAwait(continueOnCapturedContext: false);
    }

    /// <summary>
    /// Differs from the overload above only in the static filter type, which decides whether
    /// GetPredicateExpression adds the group condition.
    /// </summary>
    private async Task<IList<ColibriUser>> GetByFilterAsync(IColibriDbContext ctx, ColibriUserFilterSet filterSet, CancellationToken cancellationToken)
    {
        return await Repository.GetByFilterAsync<ColibriUser>(cancellationToken, GetPredicateExpression(filterSet, cancellationToken),
                GetIncludes(filterSet), null, null, filterSet.MaxResults)
            .ConfigureAwait(continueOnCapturedContext: false);
    }

    /// <summary>
    /// Counts with the same predicates, including the group condition, and without includes.
    /// </summary>
    public async Task<int> CountAsync(ColibriUserFilterSet filterSet, CancellationToken cancellationToken)
    {
        return await Repository.CountAsync(cancellationToken, GetPredicateExpression(filterSet, cancellationToken))
            .ConfigureAwait(continueOnCapturedContext: false);
    }

    public int Count(ColibriUserFilterSet filterSet, CancellationToken cancellationToken)
    {
        return Task.Run(() => CountAsync(filterSet, cancellationToken)).Result;
    }


}
