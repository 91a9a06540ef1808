using Selratia.ColorHub.Domain.PackageAggregate;
using Selratia.ColorHub.Infrastructure.DbContext;
using Selratia.ColorHub.Infrastructure.Repositories.Interfaces;
using Microsoft.Extensions.Logging;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;

namespace Selratia.ColorHub.Infrastructure.Repositories;

/// <summary>
/// Alias rows linking a can to a product alias and to a dealer package; lookups load no
/// navigations.
/// </summary>
public class CanAliasRepository : BaseRepository<CanAlias>, ICanAliasRepository
{
    public CanAliasRepository(IDbContextProvider<PosDbContext> contextProvider, ILogger<CanAliasRepository> logger) : base(contextProvider, () => contextProvider.GetDbContext().CanAliases, logger)
    {
    }

    /// <summary>
    /// Returns null when no alias has this id.
    /// </summary>
    public override async Task<CanAlias> FindById(Guid id)
    {
        return await Dbset()
            .Where(alias => alias.Id == id)
            .FirstOrDefaultAsync();
    }

    /// <summary>
    /// Return all the CanAlias entities related to a specified ProductAlias
    /// </summary>
    /// <returns></returns>
    public async Task<IList<CanAlias>> GetCanAliasesByProduct(Guid productAliasId)
    {
        // An unknown product alias id yields an empty list, not null.
        return await Dbset()
            .Where(alias => (alias.ProductAliasId == productAliasId)).ToListAsync();
    }

    public async Task<List<CanAlias>> GetCanAliasDealerPackage(Guid packageId)
    {
        return await Dbset()
            .Where(can => can.DealerPackageId == packageId).ToListAsync();
    }

    /// <summary>
    /// Return all the CanAlias entities related to multiple ProductAlias IDs
    /// </summary>
    /// <returns></returns>
    public async Task<IList<CanAlias>> GetCanAliasesByProductIds(IEnumerable<Guid> productAliasIds)
    {
        // The id sequence is translated into a SQL IN list, so an empty sequence returns an empty
        // list and a very large one produces a long parameter list.
        return await Dbset()
            .Where(can => productAliasIds.Contains(can.ProductAliasId)).ToListAsync();
    }

    /// <summary>
    /// Return all the CanAlias entities associated to a CanId
    /// </summary>
    /// <returns></returns>
    public async Task<IList<CanAlias>> FindByCanId(Guid canId)
    {
        // Several aliases can point at the same can, so this returns a list that may be empty.
        return await Dbset()
            .Where(can => can.CanId == canId)
            .ToListAsync();
    }
}
