/*
 * Queries product aliases from the context's ProductAliases set, either by id or by the dealer
 * package or product they belong to.
 */
using Selratia.ColorHub.Domain.PackageAggregate;
using Selratia.ColorHub.Infrastructure.DbContext;
using Selratia.ColorHub.Infrastructure.Repositories.Interfaces;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;

namespace Selratia.ColorHub.Infrastructure.Repositories;

/// <inheritdoc />
public class ProductAliasRepository(IDbContextProvider<PosDbContext> contextProvider, ILogger<ProductAliasRepository> logger) : BaseRepository<ProductAlias>(contextProvider, () => contextProvider.GetDbContext().ProductAliases, logger), IProductAliasRepository
{
    /// <inheritdoc/>
    public override async Task<ProductAlias> FindById(Guid id)
    {
        // Overrides the base lookup with a plain filter on Id; yields null when nothing matches
        // and loads no related data.
        return await Dbset().Where(@alias => @alias.Id == id).FirstOrDefaultAsync();
    }

    /// <inheritdoc />
    public async Task<IList<ProductAlias>> GetProductAliasesByDealerPackage(Guid dealerPackageId)
    {
        // Returns every alias of the dealer package; an unknown id gives an empty list, not null.
        return await Dbset()
            .Where(@alias => @alias.DealerPackageId == dealerPackageId)
            .ToListAsync();
    }

    /// <inheritdoc />
    public async Task<IList<ProductAlias>> GetProductAliasesByProductId(Guid productId)
    {
        // Same shape as the dealer-package query, keyed on ProductId instead.
        return await Dbset()
            .Where(@alias => @alias.ProductId == productId)
            .ToListAsync();
    }
}
