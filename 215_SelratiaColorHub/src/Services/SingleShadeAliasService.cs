/*
 * Manages aliases of single shades for a dealer package. It lists them with their shade and
 * collection details, creates them in bulk while skipping shades that already have an alias,
 * renames them and deletes them. Listing makes three lookups in order (aliases, then shades, then
 * collections) and joins the results in memory through dictionaries keyed by id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Selratia.ColorHub.Domain.CollectionAggregate;
using Selratia.ColorHub.Domain.PackageAggregate;
using Selratia.ColorHub.Domain.ShadeAggregate;
using Selratia.ColorHub.Exceptions;
using Selratia.ColorHub.Infrastructure.Repositories.Interfaces;
using Selratia.ColorHub.Services.Interfaces;

namespace Selratia.ColorHub.Services;

public class SingleShadeAliasService : ISingleShadeAliasService
{
    private readonly ISingleShadeAliasRepository singleShadeAliasRepository;
    private readonly IShadeService shadeService;
    private readonly ICollectionService collectionService;

    public SingleShadeAliasService(
        ISingleShadeAliasRepository singleShadeAliasRepository,
        IShadeService shadeService,
        ICollectionService collectionService)
    {
        this.singleShadeAliasRepository = singleShadeAliasRepository;
        this.shadeService = shadeService;
        this.collectionService = collectionService;
    }

    /// <summary>
    /// Aliases whose shade is not returned, or whose shade has no collection, are left out. For
    /// example, if three aliases exist and one shade has no CollectionId, two details come back.
    /// </summary>
    public async Task<IList<SingleShadeAliasDetail>> GetSingleShadeAliasesForDealerPackage(Guid dealerPackageId)
    {
        var aliases = await singleShadeAliasRepository.GetSingleShadeAliasesForDealerPackage(dealerPackageId);

        // Distinct keeps a shade from being requested twice when several aliases point at it.
        var shadeIds = aliases.Select(a => a.ShadeId).Distinct().ToList();
        var shades = await shadeService.GetShadesByIds(shadeIds);
        // ToDictionary throws if GetShadesByIds returns two shades with the same Id.
        var shadeDict = shades.Where(s => s.CollectionId.HasValue).ToDictionary(s => s.Id, s => s);

        // The null-forgiving Value is safe to read because the filter above kept only shades that
        // have a CollectionId.
        var collectionIds = shadeDict.Values.Select(s => s.CollectionId!.Value).Distinct().ToList();
        var collections = await collectionService.GetCollectionsByIds(collectionIds);
        var collectionDict = collections.ToDictionary(c => c.Id, c => c);

        return aliases
            .Where(a => shadeDict.ContainsKey(a.ShadeId))
            .Select(a =>
            {
                var shadeDto = shadeDict[a.ShadeId];
                // This indexer throws KeyNotFoundException if GetCollectionsByIds does not return
                // a shade's collection.
                Collection collection = collectionDict[shadeDto.CollectionId!.Value];
                return a.ToDetail(new SingleShadeDetails(shadeDto, collection));
            })
            .ToList();
    }

    /// <summary>
    /// A shade id that GetShadesByIds does not return gets no alias. Each new alias takes its
    /// shade's name.
    /// </summary>
    public async Task<IList<SingleShadeAlias>> CreateSingleShadeAliases(IList<Guid> shadeIds, Guid dealerPackageId)
    {
        var shades = await shadeService.GetShadesByIds(shadeIds);

        var existingAliases = await singleShadeAliasRepository.GetSingleShadeAliasesForDealerPackage(dealerPackageId);
        // Each shade is checked against every existing alias, and only shades with no alias yet
        // get a new one. Calling this twice with the same ids therefore creates nothing the second
        // time.
        var aliases = shades
            .Where(s => !existingAliases.Any(a => a.ShadeId == s.Id))
            .Select(s => new SingleShadeAlias(s.Name, dealerPackageId, s.Id))
            .ToList();

        return await singleShadeAliasRepository.BulkSave(aliases);
    }

    public async Task<SingleShadeAlias> RenameSingleShadeAlias(Guid id, string name)
    {
        // An unknown id throws SingleShadeAliasNotFoundException before any change is made.
        var entity = await singleShadeAliasRepository.FindById(id)
            ?? throw new SingleShadeAliasNotFoundException();

        entity.Name = name;
        return await singleShadeAliasRepository.Update(entity);
    }

    public async Task<SingleShadeAlias> DeleteSingleShadeAlias(Guid id)
    {
        // An unknown id throws SingleShadeAliasNotFoundException; otherwise the method returns
        // whatever the repository's Delete returns.
        var entity = await singleShadeAliasRepository.FindById(id)
            ?? throw new SingleShadeAliasNotFoundException();

        return await singleShadeAliasRepository.Delete(entity);
    }
}
