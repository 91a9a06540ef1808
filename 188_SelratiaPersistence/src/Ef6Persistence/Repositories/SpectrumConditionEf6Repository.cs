/*
 * Persists SpectrumCondition entities and refreshes the spectrum-condition cache status through
 * StatusEf6Repository on every save. Both single-entity overloads funnel into the list SaveAsync.
 * That method writes the status entry first and then hands off to the base save. Lookups filter by
 * primary key only and load no related data.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;

namespace Selratia.Persistence.Ef6Persistence.Repositories;

public class SpectrumConditionEf6Repository : Ef6RepositoryBase<SpectrumCondition>, ISpectrumConditionRepository
{
    private readonly StatusEf6Repository statusEf6Repository;

    public SpectrumConditionEf6Repository(IEntityRepository<SpectrumCondition, Guid> entityRepository,
        StatusEf6Repository statusEf6Repository) : base(entityRepository)
    {
        this.statusEf6Repository = statusEf6Repository;
    }

    public override Task<int> SaveAsync(SpectrumCondition entity, CancellationToken cancellationToken)
    {
        // Wrapping the entity in a one-element array routes it through the list overload, so the
        // status refresh is not skipped.
        return SaveAsync(new[] { entity }, cancellationToken);
    }

    public override async Task<int> SaveAsync(IList<SpectrumCondition> entities, CancellationToken cancellationToken)
    {
        // The status entry is written before the entities, and nothing here undoes it if the base
        // save then throws.
        await statusEf6Repository.UpdateSpectrumConditionCacheAsync(cancellationToken).ConfigureAwait(false);
        return await base.SaveAsync(entities, cancellationToken);
    }

    public override int Save(SpectrumCondition entity, CancellationToken cancellationToken)
    {
        // GetAwaiter().GetResult() rethrows the original exception instead of wrapping it in an
        // AggregateException.
        return Task.Run(() => SaveAsync(entity, cancellationToken), cancellationToken).GetAwaiter().GetResult();
    }

    public override int Save(IList<SpectrumCondition> entities, CancellationToken cancellationToken)
    {
        return Task.Run(() => SaveAsync(entities, cancellationToken), cancellationToken).GetAwaiter().GetResult();
    }

    protected override IList<Expression<Func<SpectrumCondition, bool>>> GetPredicateExpression(FilterSet filterSet,
        CancellationToken cancellationToken)
    {
        RemoveEmptyGuids(filterSet);
        return GetPrimaryKeyExpressions(filterSet);
    }

    protected override Expression<Func<SpectrumCondition, object>>[] GetIncludesFull()
    {
        return new Expression<Func<SpectrumCondition, object>>[0];
    }
}
