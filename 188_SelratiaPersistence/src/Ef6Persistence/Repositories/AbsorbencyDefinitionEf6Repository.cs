/*
 * Reads, counts and saves absorbency definitions through the generic entity repository given to
 * the constructor. Each filtered query first builds key and name predicates from the base filter
 * fields, then adds colorant set and substrate key conditions. It passes those predicates to the
 * repository together with the includes and the filter's result limit. The synchronous methods
 * wrap the same async calls, and both save overloads clear navigation references before handing
 * the entities to the base save.
 */
namespace Selratia.Persistence.Ef6Persistence.Repositories;


using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;

using LinqKit;

public class AbsorbencyDefinitionEf6Repository
    : Ef6RepositoryBase<AbsorbencyDefinition>, IAbsorbencyDefinitionRepository
{
    public AbsorbencyDefinitionEf6Repository(IEntityRepository<AbsorbencyDefinition, Guid> entityRepository)
        : base(entityRepository)
    { }

    /// <summary>
    /// Overload resolution picks the private AbsorbencyDefinitionFilterSet overload of
    /// GetPredicateExpression here, so colorant set and substrate keys take part in the query.
    /// </summary>
    public async Task<IList<AbsorbencyDefinition>> GetByFilterAsync(
        AbsorbencyDefinitionFilterSet filter,
        CancellationToken cancellationToken)
    {
        return await this.Repository.GetByFilterAsync<AbsorbencyDefinition>(cancellationToken,
                this.GetPredicateExpression(filter, cancellationToken),
                this.GetIncludes(filter),
                maxResults: filter.MaxResults).ConfigureAwait(false);
    }

    /// <summary>
    /// Runs the same query as GetByFilterAsync on a thread-pool task and blocks on Result until it
    /// completes, so failures surface wrapped in an AggregateException rather than as the original
    /// exception.
    /// </summary>
    public IList<AbsorbencyDefinition> GetByFilter(AbsorbencyDefinitionFilterSet filter, CancellationToken cancellationToken)
    {
        return Task.Run(() => this.Repository.GetByFilterAsync<AbsorbencyDefinition>(cancellationToken,
                this.GetPredicateExpression(filter, cancellationToken),
                this.GetIncludes(filter),
                maxResults: filter.MaxResults), cancellationToken).Result;
    }

    /// <summary>
    /// Counts apply only the predicates: neither includes nor the MaxResults limit are passed.
    /// </summary>
    public async Task<int> CountAsync(AbsorbencyDefinitionFilterSet filterSet, CancellationToken cancellationToken)
    {
        return await this.Repository.CountAsync(cancellationToken, this.GetPredicateExpression(filterSet, cancellationToken)).ConfigureAwait(false);
    }

    public int Count(AbsorbencyDefinitionFilterSet filterSet, CancellationToken cancellationToken)
    {
        return Task.Run(() => this.Repository.CountAsync(cancellationToken, this.GetPredicateExpression(filterSet, cancellationToken)), cancellationToken).Result;
    }

    private IList<Expression<Func<AbsorbencyDefinition, bool>>> GetPredicateExpression(AbsorbencyDefinitionFilterSet filterSet, CancellationToken cancellationToken)
    {
        // The cast calls the base-filter overload, which dispatches to the override below and
        // yields the key and name predicates.
        var expressions = this.GetPredicateExpression((FilterSet)filterSet, cancellationToken);

        // Keys within one collection are OR-ed, and the two resulting expressions are then AND-ed
        // onto the rest; for example ColorantSetKeys {A, B} and SubstrateKeys {S} give
        // (ColorantSet.Oid == A || ColorantSet.Oid == B) && Substrate.Oid == S.
        var colorantSetKeyExpression = this.GetCollectionExpression(filterSet.ColorantSetKeys, (current, colorantSetOid) =>
        {
            return current.Or(td => td.ColorantSet.Oid == colorantSetOid);
        }, quickSearch: false);

        var substrateKeyExpression = this.GetCollectionExpression(filterSet.SubstrateKeys, (current, substrateOid) =>
        {
            return current.Or(td => td.Substrate.Oid == substrateOid);
        }, quickSearch: false);

        this.AttachToExpressionsAnd(ref expressions, new[] { colorantSetKeyExpression, substrateKeyExpression });

        return expressions;
    }

    protected override IList<Expression<Func<AbsorbencyDefinition, bool>>> GetPredicateExpression(FilterSet filterSet, CancellationToken cancellationToken)
    {
        RemoveEmptyGuids(filterSet);
        return this.GetPrimaryKeyAndNameExpressions<AbsorbencyDefinition>(filterSet);
    }

    protected override Expression<Func<AbsorbencyDefinition, object>>[] GetIncludesFull()
    {
        // An empty array means the full include set brings in no related entities for this type.
        return Array.Empty<Expression<Func<AbsorbencyDefinition, object>>>();
    }

    public override Task<int> SaveAsync(IList<AbsorbencyDefinition> entities, CancellationToken cancellationToken)
    {
        // Clears ColorantSet and Substrate on every entity before saving, so only the definitions
        // themselves reach the base save.
        RemoveBackReferences(entities);
        return base.SaveAsync(entities, cancellationToken);
    }

    public override Task<int> SaveAsync(AbsorbencyDefinition entity, CancellationToken cancellationToken)
    {
        this.RemoveBackReferences(new[] { entity });
        return base.SaveAsync(entity, cancellationToken);
    }

    /// <summary>
    /// A null sequence is skipped without error; otherwise each definition is changed in place, not
    /// copied, so callers see both navigation properties as null after saving.
    /// </summary>
    private void RemoveBackReferences(IEnumerable<AbsorbencyDefinition> absorbencyDefinitions)
    {
        if (absorbencyDefinitions == null)
        {
            return;
        }

        foreach (var absorbencyDefinition in absorbencyDefinitions)
        {
            absorbencyDefinition.ColorantSet = null;
            absorbencyDefinition.Substrate = null;
        }
    }
}
