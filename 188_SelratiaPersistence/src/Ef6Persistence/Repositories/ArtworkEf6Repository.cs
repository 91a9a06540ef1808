/*
 * Queries and counts artworks through the generic entity repository, adding a design key condition
 * on top of the base key and name predicates. Filtered queries and counts go through the
 * ArtworkFilterSet overload. A single artwork fetched by id always comes with its image, result
 * and sample loaded.
 */
namespace Selratia.Persistence.Ef6Persistence.Repositories;


using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.BrandAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;

using LinqKit;

public class ArtworkEf6Repository
    : Ef6RepositoryBase<Artwork>, IArtworkRepository
{
    public ArtworkEf6Repository(IEntityRepository<Artwork, Guid> entityRepository) : base(entityRepository)
    {
    }

    protected override IList<Expression<Func<Artwork, bool>>> GetPredicateExpression(FilterSet filterSet, CancellationToken cancellationToken)
    {
        RemoveEmptyGuids(filterSet);
        return this.GetPrimaryKeyAndNameExpressions<Artwork>(filterSet);
    }

    private IList<Expression<Func<Artwork, bool>>> GetPredicateExpression(ArtworkFilterSet filterSet, CancellationToken cancellationToken)
    {
        // The cast reaches the override above for key and name predicates; design keys are then
        // OR-ed together, so DesignKeys {D1, D2} adds DesignOid == D1 || DesignOid == D2, which is
        // AND-ed with those predicates.
        var expressions = this.GetPredicateExpression((FilterSet)filterSet, cancellationToken);

        var designKeyExpression = this.GetCollectionExpression(filterSet.DesignKeys, (current, folderQuery) =>
        {
            return current.Or(design => design.DesignOid == folderQuery);
        });
        this.AttachToExpressionsAnd(ref expressions, designKeyExpression);

        return expressions;
    }

    protected override Expression<Func<Artwork, object>>[] GetIncludesFull()
    {
        return new Expression<Func<Artwork, object>>[]
                {
                a => a.Image,
                    a => a.ArtworkResult,
                    a => a.ArtworkSample,
                };
    }

    public async Task<IList<Artwork>> GetByFilterAsync(ArtworkFilterSet filter, CancellationToken cancellationToken)
    {
        // Passing the ArtworkFilterSet selects the private overload, so DesignKeys take effect,
        // and the filter's MaxResults caps the number of rows returned.
        return await Repository.GetByFilterAsync<Artwork>(
            cancellationToken,
            GetPredicateExpression(filter, cancellationToken),
            GetIncludes(filter),
            maxResults: filter.MaxResults).ConfigureAwait(false);
    }

    public override async Task<Artwork> GetSingleAsync(Guid oid, CancellationToken cancellationToken)
    {
        // Always requests the full include set, with no choice of includes, so the image, result
        // and sample come back with the artwork.
        return await Repository.GetSingleAsync(cancellationToken, oid, this.GetIncludesFull()).ConfigureAwait(false);
    }

    public async Task<int> CountAsync(ArtworkFilterSet filterSet, CancellationToken cancellationToken)
    {
        // Uses the same design-aware predicates as GetByFilterAsync, but without includes or a
        // result limit.
        return await Repository.CountAsync(cancellationToken, GetPredicateExpression(filterSet, cancellationToken)).ConfigureAwait(false);
    }
}
