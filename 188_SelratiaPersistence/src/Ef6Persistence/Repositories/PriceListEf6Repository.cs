/*
 * Reads PriceList entities through the injected entity repository by turning a PriceListFilterSet
 * into predicate expressions and navigation includes. GetByFilterAsync and CountAsync both use the
 * private PriceListFilterSet overload. C# overload resolution picks it over the FilterSet override
 * because the argument's static type is more specific. OnlyUserGroups limits loading to external
 * user groups, and the synchronous methods block on the async ones.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Threading;
using System;
using LinqKit;
using System.Linq;
using Selratia.Domain.DbEntities.PriceCalculationAggregate;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.EntitySearchParameters;

namespace Selratia.Persistence.Ef6Persistence.Repositories
{
  /// <summary>
  /// Repository for PriceList
  /// </summary>
  public class PriceListEf6Repository : Ef6RepositoryBase<PriceList>, IPriceListRepository
  {
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="entityRepository">Entity Repository</param>
    public PriceListEf6Repository(IEntityRepository<PriceList, Guid> entityRepository) : base(entityRepository)
    { }

    /// <inheritdoc />
    protected override IList<Expression<Func<PriceList, bool>>> GetPredicateExpression(FilterSet filterSet, CancellationToken cancellationToken)
    {
      return GetPrimaryKeyAndNameExpressions<PriceList>(filterSet);
    }

    /// <summary>
    /// The base call runs the base class implementation directly, not this class's override, and
    /// the user group condition is then added to that list.
    /// </summary>
    private IList<Expression<Func<PriceList, bool>>> GetPredicateExpression(PriceListFilterSet filterSet, CancellationToken cancellationToken)
    {
      IList<Expression<Func<PriceList, bool>>> expressions = base.GetPredicateExpression(filterSet, cancellationToken);

      // Matches a price list when any of its ExternalUserGroups has a ColibriUserGroupOid found in
      // filterSet.UserGroups; filter groups {A, B} select a list linked only to B.
      var userGroupOidsPredicate = GetCollectionExpression(filterSet.UserGroups, (current, priceListOid) => current.Or(priceList => filterSet.UserGroups.Any(fromFilter => priceList.ExternalUserGroups.Any(fromPriceList => fromPriceList.ColibriUserGroupOid == fromFilter))));
      AttachToExpressionsAnd(ref expressions, userGroupOidsPredicate);

      return expressions;
    }

    /// <inheritdoc/>
    protected override Expression<Func<PriceList, object>>[] GetIncludesForNavigation()
    {
      // Navigation queries load no related collections.
      return new Expression<Func<PriceList, object>>[] { };
    }

    /// <inheritdoc/>
    protected override Expression<Func<PriceList, object>>[] GetIncludesFull()
    {
      return new Expression<Func<PriceList, object>>[]
      {
        p => p.ExternalUserGroups,
        p => p.IngredientPrices,
        p => p.CanPrices,
        p => p.DataByColorantSet,
        p => p.DataByColorantSet.Select(pr => pr.PriceGroups),
        p => p.DataByColorantSet.Select(pr => pr.PriceRangeLookups),
        p => p.DataByColorantSet.Select(pr => pr.CollectionShadeLookups)
      };

    }

    private Expression<Func<PriceList, object>>[] GetIncludesOnlyUserGroups()
    {
      return new Expression<Func<PriceList, object>>[]
      {
        p => p.ExternalUserGroups
      };
    }

    public IList<PriceList> GetByFilter(PriceListFilterSet filterSet, CancellationToken cancellationToken)
    {
      // Runs the async read on the thread pool and blocks on Result, so failures arrive wrapped in
      // AggregateException, and a token cancelled beforehand stops the task from starting.
      return Task.Run(() => GetByFilterAsync(filterSet, cancellationToken), cancellationToken).Result;
    }
    public async Task<IList<PriceList>> GetByFilterAsync(PriceListFilterSet filterSet, CancellationToken cancellationToken)
    {
      // When OnlyUserGroups is true, only ExternalUserGroups is loaded; otherwise the include
      // array comes from GetIncludes for this filter set.
      Expression<Func<PriceList, object>>[] includes = filterSet.OnlyUserGroups ? GetIncludesOnlyUserGroups() : GetIncludes(filterSet);

      return (await Repository.GetByFilterAsync<PriceList>(cancellationToken, GetPredicateExpression(filterSet, cancellationToken), includes, maxResults: filterSet.MaxResults)
        .ConfigureAwait(false));
    }

    public async Task<int> CountAsync(PriceListFilterSet filterSet, CancellationToken cancellationToken)
    {
      // Uses the same predicate as GetByFilterAsync but passes no includes and no MaxResults, so
      // the count is not capped by the result limit.
      return await Repository.CountAsync(cancellationToken, GetPredicateExpression(filterSet, cancellationToken)).ConfigureAwait(false);
    }

    public int Count(PriceListFilterSet filterSet, CancellationToken cancellationToken)
    {
      return Task.Run(() => CountAsync(filterSet, cancellationToken), cancellationToken).Result;
    }
  }
}
