/*
 * Reads, counts and saves ThicknessDefinition entities through the injected entity repository.
 * Queries combine the primary-key and name criteria from the FilterSet override with an OR over
 * ColorantSetKeys. The typed GetPredicateExpression overload builds that combination, and the full
 * include set loads AniloxRoller. Both SaveAsync overloads set each entity's ColorantSet and
 * AniloxRoller to null before delegating to the base save, which also changes the caller's
 * objects.
 */
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using LinqKit;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using ConcurrencyException = Selratia.Domain.Exceptions.ColibriDbUpdateConcurrencyException;

namespace Selratia.Persistence.Ef6Persistence.Repositories;

public class ThicknessDefinitionEf6Repository : Ef6RepositoryBase<ThicknessDefinition>, IThicknessDefinitionRepository
{

    public ThicknessDefinitionEf6Repository(IEntityRepository<ThicknessDefinition, Guid> entityRepository) : base(entityRepository)
    {
    }
    public async Task<IList<ThicknessDefinition>> GetByFilterAsync(ThicknessDefinitionFilterSet filter, CancellationToken cancellationToken)
    {
        return await Repository.GetByFilterAsync<ThicknessDefinition>(cancellationToken, GetPredicateExpression(filter, cancellationToken), GetIncludes(filter), null, null, filter.MaxResults, null, null, false).ConfigureAwait(false);
    }

    public IList<ThicknessDefinition> GetByFilter(ThicknessDefinitionFilterSet filter, CancellationToken cancellationToken)
    {
        // Unlike GetByFilterAsync, this builds the same repository call inline inside Task.Run and
        // blocks on .Result. Both methods must be changed together when the query changes.
        return Task.Run(() => Repository.GetByFilterAsync<ThicknessDefinition>(cancellationToken, GetPredicateExpression(filter, cancellationToken), GetIncludes(filter), null, null, filter.MaxResults, null, null, false), cancellationToken).Result;
    }

    public async Task<int> CountAsync(ThicknessDefinitionFilterSet filterSet, CancellationToken cancellationToken)
    {
        return await Repository.CountAsync(cancellationToken, GetPredicateExpression(filterSet, cancellationToken)).ConfigureAwait(false);
    }

    public int Count(ThicknessDefinitionFilterSet filterSet, CancellationToken cancellationToken)
    {
        // This mirrors CountAsync inline rather than calling it, so the two must stay in step.
        return Task.Run(() => Repository.CountAsync(cancellationToken, GetPredicateExpression(filterSet, cancellationToken)), cancellationToken).Result;
    }

    private IList<Expression<Func<ThicknessDefinition, bool>>> GetPredicateExpression(ThicknessDefinitionFilterSet filterSet, CancellationToken cancellationToken)
    {
        // The cast is what reaches the FilterSet override. Without it, overload resolution picks
        // this more specific overload again and the call recurses until the stack overflows.
        IList<Expression<Func<ThicknessDefinition, bool>>> expressions = GetPredicateExpression((FilterSet)filterSet, cancellationToken);

        // Each key adds td.ColorantSet.Oid == key by OR, so a definition matches any listed
        // colorant set. With keys K1 and K2 the clause is Oid == K1 || Oid == K2.
        Expression<Func<ThicknessDefinition, bool>> collectionExpression = GetCollectionExpression(filterSet.ColorantSetKeys, (current, colorantSetQuery) => current.Or(td => td.ColorantSet.Oid == colorantSetQuery));
        AttachToExpressionsAnd(ref expressions, collectionExpression);

        return expressions;
    }

    protected override IList<Expression<Func<ThicknessDefinition, bool>>> GetPredicateExpression(FilterSet filterSet, CancellationToken cancellationToken)
    {
        RemoveEmptyGuids(filterSet);

        // Unlike the other repositories here, the base override adds name criteria to the
        // primary-key ones.
        return GetPrimaryKeyAndNameExpressions<ThicknessDefinition>(filterSet);
    }

    protected override Expression<Func<ThicknessDefinition, object>>[] GetIncludesFull()
    {
        return new Expression<Func<ThicknessDefinition, object>>[]
        {
               td => td.AniloxRoller,
        };
    }

    public override Task<int> SaveAsync(IList<ThicknessDefinition> entities, CancellationToken cancellationToken)
    {
        // The navigation references are cleared first, so the entities reaching the base save no
        // longer point at a colorant set or anilox roller. The caller's objects stay cleared after
        // the save.
        RemoveBackReferences(entities);

        return base.SaveAsync(entities, cancellationToken);
    }

    public override Task<int> SaveAsync(ThicknessDefinition entity, CancellationToken cancellationToken)
    {
        // The entity is wrapped in a one-element array to reuse the list logic. A null entity
        // throws a NullReferenceException inside the loop rather than reaching the base save.
        RemoveBackReferences(new[] { entity });

        return base.SaveAsync(entity, cancellationToken);
    }

    private void RemoveBackReferences(IEnumerable<ThicknessDefinition> thicknessDefinitions)
    {
        // A null list skips the loop and is passed on unchanged to the base save.
        if (thicknessDefinitions == null)
        {
            return;
        }

        foreach (ThicknessDefinition thicknessDefinition in thicknessDefinitions)
        {
            thicknessDefinition.ColorantSet = null;
            thicknessDefinition.AniloxRoller = null;
        }
    }
}
