/*
 * Returns the product templates the current user's groups may access, using groups read from the
 * claims principal. Both methods build a query on a new search context and narrow it with the
 * group-access helper. GetAllAsync then maps the remaining rows to search results. GetDetailsAsync
 * uses the narrowed query only to check that the oid is visible, then loads the details through a
 * second, separate context. A missing claims principal throws before any query is executed.
 */
using System.Security.Claims;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Library.Backend.Adapters.Contexts;
using Selratia.Library.Backend.Adapters.Entities.Results;
using Selratia.Library.Backend.Adapters.Repositories;
using Selratia.Library.Backend.Infrastructure.Persister.Queries;
using Microsoft.EntityFrameworkCore;

namespace Selratia.Library.Backend.Infrastructure.Persister.Repositories;

/// <summary>
/// Implements the <see cref="IProductTemplateRepository"/> interface
/// </summary>
public class ProductTemplateRepository : IProductTemplateRepository
{
    private readonly IDbSearchContextProvider dbSearchContextProvider;

    private readonly IColibriPrincipalProvider claimsPrincipalProvider;

    public ProductTemplateRepository(IDbSearchContextProvider dbSearchContextProvider, IColibriPrincipalProvider claimsPrincipalProvider)
    {
        this.dbSearchContextProvider = dbSearchContextProvider;
        this.claimsPrincipalProvider = claimsPrincipalProvider;
    }

    public Task<IEnumerable<ProductTemplateSearchResult>> GetAllAsync(CancellationToken token)
    {
        var context = dbSearchContextProvider.CreateDbSearchContext();
        // The variable is declared as IQueryable rather than the set type because a ref argument
        // must match the helper's parameter type exactly.
        IQueryable<Persister.Models.ProductTemplate> query = context.ProductTemplate;

        // The cast yields null both when the provider returns nothing and when it returns another
        // principal type, and either case throws here.
        var claimsPrincipal = claimsPrincipalProvider.GetClaimsPrincipal() as ClaimsPrincipal ?? throw new Exception("No claims principal");

        // The helper gets the query by ref so it can replace it with a narrowed one. ToHashSet
        // removes repeated group ids.
        ProductTemplateQueries.SearchByGroupAccess(context, ref query, claimsPrincipal.UserGroupsFromClaims().ToHashSet());

        // ToList executes the query synchronously. The Select runs over the in-memory list, so
        // later enumeration by the caller does not touch the context.
        var list = query.ToList().Select(pt => Map(pt));

        return Task.FromResult(list);
    }

    private static ProductTemplateSearchResult Map(Persister.Models.ProductTemplate productTemplate)
    {
        return new ProductTemplateSearchResult()
        {
            Oid = productTemplate.Oid,
            Name = productTemplate.Name,
            CreationDate = productTemplate.CreationDate,
            ModificationDate = productTemplate.ModificationDate
        };
    }

    public async Task<ProductTemplateDetail?> GetDetailsAsync(Guid oid, CancellationToken cancellationToken)
    {
        var context = dbSearchContextProvider.CreateDbSearchContext();
        // The query is limited to the single oid before the access filter, so at most that
        // template can survive.
        var query = context.ProductTemplate.Where(i => i.Oid == oid);

        var claimsPrincipal = claimsPrincipalProvider.GetClaimsPrincipal() as ClaimsPrincipal ?? throw new Exception("No claims principal");

        ProductTemplateQueries.SearchByGroupAccess(context, ref query, claimsPrincipal.UserGroupsFromClaims().ToHashSet());

        var productTemplates = await query.ToListAsync(cancellationToken);

        // An oid that does not exist and one the user's groups cannot access both produce null, so
        // the caller cannot tell these cases apart.
        if (productTemplates.Count == 0)
        {
            return null;
        }
     
        // The details are loaded by oid alone on a fresh context. Access is enforced only by the
        // count check above.
        return ProductTemplateQueries.LoadProductTemplateDetails(dbSearchContextProvider.CreateDbSearchContext(), oid);
    }
}
