/*
 * Fetches Brand entities through a generic entity repository, picking predicates by the filter's
 * runtime type and, if the filter asks for it, passing the results on to the custom property
 * service. The base-typed GetByFilterAsync hands any BrandFilterSet to its own overload, which
 * builds predicates with GetPredicateExpressionFolderPk. Any other filter falls back to the
 * primary key and name predicates. Both query paths apply GetIncludes and MaxResults the same way.
 * The sync members run their async counterparts on the thread pool and block on the result.
 */
#region

using System.Linq.Expressions;
using Selratia.Domain.Abstractions;
using Selratia.Domain.DbEntities.BrandAggregate;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;

#endregion

namespace Selratia.Persistence.Ef6Persistence.Repositories;

public class BrandEf6Repository : Ef6RepositoryBase<Brand>, IBrandRepository
{
    private readonly ICustomPropertyService customPropertyService;

    public BrandEf6Repository(IEntityRepository<Brand, Guid> entityRepository,
        ICustomPropertyService customPropertyService)
        : base(entityRepository) => this.customPropertyService = customPropertyService;

    /// <summary>
    /// Gives the base class the injected service through this override, so base logic and this
    /// class share one instance.
    /// </summary>
    protected override ICustomPropertyService CustomPropertyService => customPropertyService;

    #region IRepository implementation

    public override async Task<IList<Brand>> GetByFilterAsync(FilterSet filterSet, CancellationToken cancellationToken)
    {
        // The runtime type check lets callers holding only the base type still get the
        // brand-specific predicates; without it a BrandFilterSet would be filtered only by key and
        // name.
        if (filterSet is BrandFilterSet brandFilterSet)
            return await GetByFilterAsync(brandFilterSet, cancellationToken)
                .ConfigureAwait(false);

        if (!filterSet.ExcludeCustomProperties)
        {
            IList<Brand> list = await Repository.GetByFilterAsync<Brand>(cancellationToken,
                    GetPredicateExpression(filterSet, cancellationToken), GetIncludes(filterSet),
                    null, null, filterSet.MaxResults)
                .ConfigureAwait(false);

            // ToList hands the service a fresh list, and the service's return value, not the
            // fetched list, becomes the result.
            return await customPropertyService
                .LoadCustomPropertiesAsync(list.ToList(), filterSet.ExcludePrivateCustomProperties, cancellationToken)
                .ConfigureAwait(false);
        }

        // When ExcludeCustomProperties is set, the raw query result is returned with no custom
        // properties loaded.
        return await Repository.GetByFilterAsync<Brand>(cancellationToken,
                GetPredicateExpression(filterSet, cancellationToken), GetIncludes(filterSet),
                null, null, filterSet.MaxResults)
            .ConfigureAwait(false);
    }

    #endregion IRepository implementation

    #region IBrandRepository implementation

    /// <summary>
    /// Same flow as the base-typed overload, but the predicates come from
    /// GetPredicateExpressionFolderPk.
    /// </summary>
    public async Task<IList<Brand>> GetByFilterAsync(BrandFilterSet filterSet, CancellationToken cancellationToken)
    {
        if (!filterSet.ExcludeCustomProperties)
        {
            IList<Brand> list = await Repository.GetByFilterAsync<Brand>(cancellationToken,
                    GetPredicateExpression(filterSet, cancellationToken), GetIncludes(filterSet),
                    null, null, filterSet.MaxResults)
                .ConfigureAwait(false);

            return await customPropertyService
                .LoadCustomPropertiesAsync(list.ToList(), filterSet.ExcludePrivateCustomProperties, cancellationToken)
                .ConfigureAwait(false);
        }

        return await Repository.GetByFilterAsync<Brand>(cancellationToken,
                GetPredicateExpression(filterSet, cancellationToken), GetIncludes(filterSet),
                null, null, filterSet.MaxResults)
            .ConfigureAwait(false);
    }

    #endregion IBrandRepository implementation


    #region Sync Versions

    /// <summary>
    /// Task.Run starts the async chain on a pool thread before blocking on Result, so the wait does
    /// not depend on the caller's synchronization context; failures surface wrapped in an
    /// AggregateException.
    /// </summary>
    public override IList<Brand> GetByFilter(FilterSet filterSet, CancellationToken cancellationToken)
        => Task
            .Run(() => GetByFilterAsync(filterSet, cancellationToken), cancellationToken)
            .Result;

    public IList<Brand> GetByFilter(BrandFilterSet filterSet, CancellationToken cancellationToken)
        => Task
            .Run(() => GetByFilterAsync(filterSet, cancellationToken), cancellationToken)
            .Result;

    #endregion Sync Versions

    #region Predicate

    protected override IList<Expression<Func<Brand, bool>>>
        GetPredicateExpression(FilterSet filterSet, CancellationToken cancellationToken)
        => GetPrimaryKeyAndNameExpressions<Brand>(filterSet, false);

    private IList<Expression<Func<Brand, bool>>> GetPredicateExpression(BrandFilterSet brandFilterSet,
        CancellationToken cancellationToken)
        => GetPredicateExpressionFolderPk<Brand>(brandFilterSet, false, cancellationToken);

    #endregion Predicate

    #region GetInclude

    /// <summary>
    /// Eager-load paths for the full graph. A Select inside a path is EF6's way to step through a
    /// collection to the next level, so Designs, then Design_Job, then Folder loads each job's
    /// folder for every design.
    /// </summary>
    protected override Expression<Func<Brand, object>>[] GetIncludesFull() =>
    [
        r => r.Folder,
        r => r.BrandSample,

        r => r.Designs,
        r => r.Designs.Select(s => s.Design_Job),
        r => r.Designs.Select(s => s.Design_Job.Select(t => t.Folder)),
        r => r.Designs.Select(s => s.Feasibilities),
        r => r.Designs.Select(s => s.Feasibilities.Select(t => t.Result)),
        r => r.Designs.Select(s => s.Design_Sample),

        r => r.Designs.Select(s => s.Artworks),
        r => r.Designs.Select(s => s.Artworks.Select(t => t.Image)),
        r => r.Designs.Select(s => s.Artworks.Select(t => t.Image.ImageRelations)),

        r => r.Designs.Select(s => s.Artworks.Select(t => t.ArtworkSample)),
        r => r.Designs.Select(s => s.Artworks.Select(t => t.ArtworkSample.Select(u => u.MeasurementPoint))),
        r => r.Designs.Select(s => s.Artworks.Select(t => t.ArtworkSample.Select(u => u.Sample)))
    ];

    #endregion GetInclude

    #region Count

    /// <summary>
    /// Counts with the same brand predicates as the brand-filter query, but without includes or
    /// MaxResults, so the count can exceed the number of rows GetByFilterAsync returns.
    /// </summary>
    public async Task<int> CountAsync(BrandFilterSet filterSet, CancellationToken cancellationToken)
        => await Repository.CountAsync(cancellationToken, GetPredicateExpression(filterSet, cancellationToken))
            .ConfigureAwait(false);

    public int Count(BrandFilterSet filterSet, CancellationToken cancellationToken)
        => Task
            .Run(() => CountAsync(filterSet, cancellationToken), cancellationToken)
            .Result;

    #endregion Count
}
