/*
 * Reads ProductTemplate entities through the injected entity repository. Filtered reads and counts
 * go through a private ProductTemplateFilterSet overload that delegates to the base folder and key
 * predicate builder. The general FilterSet override first runs RemoveEmptyGuids and then builds
 * key and name predicates. Single reads always load the full include graph, and the synchronous
 * methods block on their async counterparts.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using System.Linq.Expressions;
using System;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Persistence.Ef6Persistence.Repositories;

namespace Selratia.Persistence.Ef6Persistence.Repositories
{
  /// <summary>
  /// Repository for product template
  /// </summary>
  public class ProductTemplateEf6Repository : Ef6RepositoryBase<ProductTemplate>, IProductTemplateRepository
  {
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="entityRepository">Entity Repository</param>
    public ProductTemplateEf6Repository(IEntityRepository<ProductTemplate, Guid> entityRepository) : base(entityRepository)
    { }


    public async Task<IList<ProductTemplate>> GetByFilterAsync(ProductTemplateFilterSet filter, CancellationToken cancellationToken)
    {
      return (await Repository.GetByFilterAsync<ProductTemplate>(cancellationToken, GetPredicateExpression(filter, cancellationToken), GetIncludes(filter), maxResults: filter.MaxResults).ConfigureAwait(false));
    }

    public IList<ProductTemplate> GetByFilter(ProductTemplateFilterSet filter, CancellationToken cancellationToken)
    {
      // Blocks a thread-pool task on Result, so exceptions surface wrapped in AggregateException.
      return Task.Run(() => GetByFilterAsync(filter, cancellationToken), cancellationToken).Result;
    }

    /// <summary>
    /// Overrides the base single read so every template arrives with the groups and collection
    /// items listed in GetIncludesFull.
    /// </summary>
    public override async Task<ProductTemplate> GetSingleAsync(Guid oid, CancellationToken cancellationToken)
    {
      return await Repository.GetSingleAsync(cancellationToken, oid, GetIncludesFull()).ConfigureAwait(false);
    }

    /// <inheritdoc />
    protected override IList<Expression<Func<ProductTemplate, bool>>> GetPredicateExpression(FilterSet filterSet, CancellationToken cancellationToken)
    {
      // Runs before the key and name expressions are built, so whatever it changes on filterSet is
      // already in place; the caller's filter set is the same instance.
      RemoveEmptyGuids(filterSet);
      return GetPrimaryKeyAndNameExpressions<ProductTemplate>(filterSet);
    }


    private IList<Expression<Func<ProductTemplate, bool>>> GetPredicateExpression(ProductTemplateFilterSet filterSet, CancellationToken cancellationToken)
    {
      // The false flag is handed unchanged to the base folder predicate builder, and no
      // template-specific conditions are added.
      return GetPredicateExpressionFolderPk<ProductTemplate>(filterSet, false, cancellationToken);
    }

    /// <inheritdoc/>
    protected override Expression<Func<ProductTemplate, object>>[] GetIncludesFull()
    {
      // Each nested Select path makes Entity Framework also load the intermediate collections, for
      // example sequential groups, then their parallel template collection, then its
      // ColibriCollectionItems.
      return new Expression<Func<ProductTemplate, object>>[]
      {
        pt=>pt.SequentialGroups,
        pt=>pt.SequentialGroups.Select(sg=>sg.ParallelTemplateCollection).Select(ptc=> ptc.ColibriCollectionItems),
        pt=>pt.SequentialGroups.Select(sg=>sg.FolderCollection).Select(ptc=> ptc.ColibriCollectionItems),
        pt=>pt.ColibriCollectionProductTemplate.Select(ccpt=>ccpt.ColibriCollection).Select(cc=>cc.ColibriCollectionItems),
      };
    }

    public async Task<int> CountAsync(ProductTemplateFilterSet filterSet, CancellationToken cancellationToken)
    {
      // Counts with the same predicate as GetByFilterAsync, without includes or the MaxResults
      // limit.
      return await Repository.CountAsync(cancellationToken, GetPredicateExpression(filterSet, cancellationToken)).ConfigureAwait(false);
    }

    public int Count(ProductTemplateFilterSet filterSet, CancellationToken cancellationToken)
    {
      return Task.Run(() => CountAsync(filterSet, cancellationToken), cancellationToken).Result;
    }
  }
}
