/*
 * Looks up CollectionAlias rows by their own id, or by the product alias, dealer package or
 * collection they refer to. Every query goes through the set delegate handed to the base
 * repository, and none of them includes related data.
 */
using Selratia.ColorHub.Domain.PackageAggregate;
using Selratia.ColorHub.Infrastructure.DbContext;
using Selratia.ColorHub.Infrastructure.Repositories.Interfaces;
using Microsoft.Extensions.Logging;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;

namespace Selratia.ColorHub.Infrastructure.Repositories;

public class CollectionAliasRepository : BaseRepository<CollectionAlias>, ICollectionAliasRepository
{
    public CollectionAliasRepository(IDbContextProvider<PosDbContext> contextProvider, ILogger<CollectionAliasRepository> logger) : base(contextProvider, () => contextProvider.GetDbContext().CollectionAliases, logger)
    {
    }

    /// <summary>
    /// Overrides the base lookup with a plain filter and no includes, and yields null when no alias
    /// has this id.
    /// </summary>
    public override async Task<CollectionAlias> FindById(Guid id)
    {
        return await Dbset()
            .Where(alias => alias.Id == id)
            .FirstOrDefaultAsync();
    }

    /// <summary>
    /// Return all the CollectionAlias entities related to a specified ProductAlias
    /// </summary>
    /// <returns></returns>
    public async Task<IList<CollectionAlias>> GetCollectionAliasesByProduct(Guid productAliasId)
    {
        return await Dbset()
            .Where(alias => (alias.ProductAliasId == productAliasId)).ToListAsync();
    }

    /// <summary>
    /// The id list is sent as an IN filter, so an empty list returns no aliases.
    /// </summary>
    public async Task<IList<CollectionAlias>> GetByProductIds(IList<Guid> productAliasesIds)
    {
        return await Dbset().Where(collection => productAliasesIds.Contains(collection.ProductAliasId)).ToListAsync();
    }

    public async Task<IList<CollectionAlias>> GetByDealerPackage(Guid packageId)
    {
        return await Dbset().Where(col => col.DealerPackageId == packageId).ToListAsync();
    }

    public async Task<List<CollectionAlias>> GetByCollectionId(Guid collectionId)
    {
        return await Dbset().Where(col => col.CollectionId == collectionId).ToListAsync();
    }

    /// <summary>
    /// Only the Name column is projected, so the entity is not loaded. Null comes back when no
    /// alias has this id or when the stored name is null.
    /// </summary>
    public async Task<string?> GetName(Guid aliasId)
    {
        return await Dbset().Where(c => c.Id == aliasId).Select(c => c.Name).FirstOrDefaultAsync();
    }
}
