/*
 * Queries IngredientCombiList entities through an injected generic entity repository, turning
 * filter sets into lists of predicate expressions, include paths and an ordering by modification
 * date. The specific filter set adds list-type and colorant-set conditions on top of the
 * primary-key and name predicates that the base class builds. Count and GetByFilter reuse the same
 * predicates, and the synchronous variants block on the async ones.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.IngredientCombiLists;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using LinqKit;
using System.Linq.Expressions;

namespace Selratia.Persistence.Ef6Persistence.Repositories;

public class IngredientCombiListEf6Repository : Ef6RepositoryBase<IngredientCombiList>, IIngredientCombiListRepository
{
    public IngredientCombiListEf6Repository(IEntityRepository<IngredientCombiList, Guid> entityRepository)
        : base(entityRepository)
    {
    }

    /// <summary>
    /// The general filter orders by ModificationDate and passes no result limit, unlike the
    /// specific overload below.
    /// </summary>
    public override async Task<IList<IngredientCombiList>> GetByFilterAsync(FilterSet filterSet, CancellationToken cancellationToken)
    {
        return await Repository.GetByFilterAsync(cancellationToken,
            GetPredicateExpression(filterSet, cancellationToken),
            GetIncludes(filterSet),
            entity => entity.ModificationDate).ConfigureAwait(false);
    }

    /// <summary>
    /// The newest modifications come first, and at most MaxResults rows are requested.
    /// </summary>
    public async Task<IList<IngredientCombiList>> GetByFilterAsync(IngredientCombiListFilterSet filterSet, CancellationToken cancellationToken)
    {
        return await Repository.GetByFilterAsync(
            cancellationToken,
            GetPredicateExpression(filterSet, cancellationToken),
            GetIncludes(filterSet),
            orderBy: entity => entity.ModificationDate,
            maxResults: filterSet.MaxResults,
            orderByDesc: true).ConfigureAwait(false);
    }

    /// <summary>
    /// Runs the async query on the thread pool and blocks on Result, so failures surface as an
    /// AggregateException.
    /// </summary>
    public IList<IngredientCombiList> GetByFilter(IngredientCombiListFilterSet filterSet, CancellationToken cancellationToken)
    {
        return Task.Run(() => GetByFilterAsync(filterSet, cancellationToken), cancellationToken).Result;
    }

    protected override IList<Expression<Func<IngredientCombiList, bool>>> GetPredicateExpression(FilterSet filterSet,
        CancellationToken cancellationToken)
    {
        RemoveEmptyGuids(filterSet);

        return GetPrimaryKeyAndNameExpressions<IngredientCombiList>(filterSet);
    }

    private IList<Expression<Func<IngredientCombiList, bool>>> GetPredicateExpression(IngredientCombiListFilterSet filterSet, CancellationToken cancellationToken)
    {
        // The base. call goes straight to the base class implementation, not to the override in
        // this class.
        var expressions = base.GetPredicateExpression(filterSet, cancellationToken);

        // Each entry in ListType adds an OR branch, so with two list types an entity of either
        // type matches; colorant-set OIDs are combined the same way.
        var listTypeExpression = GetCollectionExpression(filterSet.ListType, (current, ingredientCombiListType) =>
            current.Or(entity => entity.ListTypeEnum == ingredientCombiListType));

        var colorantSetOidsExpression = GetCollectionExpression(filterSet.ColorantSetOids, (current, colorantSetOid) =>
            current.Or(entity => entity.ColorantSetOid == colorantSetOid));

        AttachToExpressionsAnd(ref expressions,
            listTypeExpression,
            colorantSetOidsExpression);

        return expressions;
    }

    /// <summary>
    /// Full includes load the collection items of every colour-group combi and every ingredient
    /// combi of the list.
    /// </summary>
    protected override Expression<Func<IngredientCombiList, object>>[] GetIncludesFull()
    {
        return
        [
            i => i.ColorGroupCombis.Select(cgc => cgc.ColibriCollectionItems),

            i => i.IngredientCombis.Select(ic => ic.ColibriCollectionItems),
        ];
    }

    public async Task<int> CountAsync(IngredientCombiListFilterSet filterSet, CancellationToken cancellationToken)
    {
        return await Repository.CountAsync(cancellationToken,
            GetPredicateExpression(filterSet, cancellationToken)).ConfigureAwait(false);
    }

    /// <summary>
    /// Blocks on CountAsync the same way GetByFilter blocks on its async form.
    /// </summary>
    public int Count(IngredientCombiListFilterSet filterSet, CancellationToken cancellationToken)
    {
        return Task.Run(() => CountAsync(filterSet, cancellationToken), cancellationToken).Result;
    }
}
