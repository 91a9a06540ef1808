/*
 * Reads Slot entities through the shared entity repository and loads each slot's SpectrumCondition
 * with it. Filters can match on primary key and name, and optionally on the Active flag. Filter
 * queries run in a new ColibriDbContext opened on the read-only connection from IUserDbConnection,
 * or in a context the caller supplies through the internal overload. Counts go straight to the
 * repository without opening a context. The synchronous members block until their async
 * counterparts finish.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Framework.DependencyInjection;
using Selratia.Persistence.Ef6Persistence.Context;
using LinqKit;

namespace Selratia.Persistence.Ef6Persistence.Repositories;

public class SlotEf6Repository : Ef6RepositoryBase<Slot>, ISlotRepository
{
    private readonly IUserDbConnection userDbConnection;

    public SlotEf6Repository(IEntityRepository<Slot, Guid> entityRepository, IObjectFactory objectFactory,
        IUserDbConnection userDbConnection) : base(entityRepository)
    {
        this.userDbConnection = userDbConnection;
    }

    protected override IList<Expression<Func<Slot, bool>>> GetPredicateExpression(FilterSet filterSet, CancellationToken cancellationToken)
    {
        RemoveEmptyGuids(filterSet);
        return GetPrimaryKeyAndNameExpressions<Slot>(filterSet);
    }

    private IList<Expression<Func<Slot, bool>>> GetPredicateExpression(SlotFilterSet filterSet,
        CancellationToken cancellationToken)
    {
        // The cast is needed because without it overload resolution would pick this SlotFilterSet
        // method again and recurse without end. With the cast, the protected key-and-name override
        // runs instead.
        var result = GetPredicateExpression((FilterSet)filterSet, cancellationToken);

        // When Active is null, the always-true PredicateBuilder.New<Slot>(true) is attached. So
        // Active = true keeps only active slots, and Active = null leaves the filter unchanged.
        Expression<Func<Slot, bool>> filtersGroup2 = filterSet.Active.HasValue
           ? (entity => entity.Active == filterSet.Active)
           : PredicateBuilder.New<Slot>(true);
        AttachToExpressionsAnd(ref result, filtersGroup2);

        return result;
    }

    protected override Expression<Func<Slot, object>>[] GetIncludesFull()
    {
        return new Expression<Func<Slot, object>>[]
        {
            (s => s.SpectrumCondition)
        };
    }

    public async Task<IList<Slot>> GetByFilterAsync(SlotFilterSet filterSet, CancellationToken cancellationToken)
    {
        // The await sits inside the using block, so the context is disposed only after the query
        // has completed.
        using (IColibriDbContext ctx = new ColibriDbContext(userDbConnection.ReadonlyColibriDbConnection))
        {
            return await GetByFilterAsync(ctx, filterSet, cancellationToken).ConfigureAwait(false);
        }
    }

    internal async Task<IList<Slot>> GetByFilterAsync(IColibriDbContext ctx, SlotFilterSet slotFilterSet,
        CancellationToken cancellationToken)
    {
        return await Repository.GetByFilterAsync<Slot>(cancellationToken, ctx, GetPredicateExpression(slotFilterSet, cancellationToken),
            GetIncludesFull(), maxResults:slotFilterSet.MaxResults).ConfigureAwait(false);
    }

    public IList<Slot> GetByFilter(SlotFilterSet filterSet, CancellationToken cancellationToken)
    {
        // Runs the async method on the thread pool and blocks for it; Result wraps any failure in
        // an AggregateException.
        return Task.Run(() => GetByFilterAsync(filterSet, cancellationToken), cancellationToken).Result;
    }

    public async Task<int> CountAsync(SlotFilterSet filterSet, CancellationToken cancellationToken)
    {
        // Unlike GetByFilterAsync, no context is created here, and MaxResults is not passed.
        return await Repository.CountAsync(cancellationToken, GetPredicateExpression(filterSet, cancellationToken)).ConfigureAwait(false);
    }

    public int Count(SlotFilterSet filterSet, CancellationToken cancellationToken)
    {
        return Task.Run(() => CountAsync(filterSet, cancellationToken), cancellationToken).Result;
    }

}
