/*
 * Manages can aliases, each tying a can's name to a product and a dealer package, through the
 * alias repository, and uses the can service to read the underlying cans. Creating copies each
 * can's current name into a new alias and saves them in bulk; renaming and deleting look the alias
 * up first and throw CanAliasNotFoundException when it is missing. Listing by dealer package joins
 * each alias to its can to build detail records.
 */
using Selratia.ColorHub.Domain.PackageAggregate;
using Selratia.ColorHub.Exceptions;
using Selratia.ColorHub.Infrastructure.Repositories.Interfaces;
using Selratia.ColorHub.Services.Interfaces;

namespace Selratia.ColorHub.Services;

public class CanAliasService : ICanAliasService {
    private readonly ICanAliasRepository canAliasRepository;
    private readonly ICanService canService;

    public CanAliasService(ICanAliasRepository canAliasRepository, ICanService canService) {
        this.canAliasRepository = canAliasRepository;
        this.canService = canService;
    }

    public async Task<IList<CanAlias>> GetCanAliasesByProduct(Guid productAliasId) =>
        await canAliasRepository.GetCanAliasesByProduct(productAliasId);

    public async Task<IList<CanAlias>> GetCanAliasesByProduct(IEnumerable<Guid> productAliasIds) =>
        await canAliasRepository.GetCanAliasesByProductIds(productAliasIds);

    /// <summary>
    /// One alias is created per can that GetCans returns, so ids with no matching can produce no
    /// alias; all new aliases are saved in a single bulk call.
    /// </summary>
    public async Task<IList<CanAlias>> CreateCanAlias(Guid dealerPackageId, Guid productId, IEnumerable<Guid> canIds) {
        List<CanAlias> toSave = (await canService.GetCans(canIds))
            .ToList()
            .Select(can => new CanAlias(can.Name, can.Id, productId, dealerPackageId)).ToList();
        return await canAliasRepository.BulkSave(toSave);
    }

    /// <summary>
    /// The id is passed to the alias repository's FindById.
    /// </summary>
    public async Task<CanAlias> DeleteCanAlias(Guid canId) {
        CanAlias? canAlias = await canAliasRepository.FindById(canId);
        if (canAlias == null) throw new CanAliasNotFoundException();

        return await canAliasRepository.Delete(canAlias);
    }

    public async Task<CanAlias> UpdateCan(Guid canId, string name) {
        CanAlias? canAlias = await canAliasRepository.FindById(canId);
        if (canAlias == null) throw new CanAliasNotFoundException();

        canAlias.Name = name;
        return await canAliasRepository.Update(canAlias);
    }

    /// <summary>
    /// Joins aliases to cans by CanId. ToDictionary throws if the same can is returned twice, and
    /// the indexer throws KeyNotFoundException when an alias's can is not returned.
    /// </summary>
    public async Task<IList<CanAliasDetail>> GetCanAliasesByDealerPackage(Guid packageId) {
        List<CanAlias> canAliases = await canAliasRepository.GetCanAliasDealerPackage(packageId);

        List<Guid> ids = canAliases.Select(can => can.CanId).ToList();
        IList<Domain.CanAggregate.Can> retrievedCans = await canService.GetCans(ids);
        Dictionary<Guid, Domain.CanAggregate.Can> cans = retrievedCans.ToDictionary(can => can.Id, can => can);

        return canAliases.Select(can => can.ToDetail(cans[can.CanId])).ToList();
    }

    public Task<IList<CanAlias>> FindByCanId(Guid canId) =>
        canAliasRepository.FindByCanId(canId);
}
