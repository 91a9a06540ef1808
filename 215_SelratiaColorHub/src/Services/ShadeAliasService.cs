/*
 * Service over the shade alias repository that also joins shade and color data into alias details.
 * Most methods pass straight to the repository. RenameShades loads the aliases named by the
 * dictionary keys, overwrites their names and bulk-updates them. Both RetrieveAndCreate overloads
 * reduce their input to a list of collection alias ids and share
 * RetrieveAndCreateShadeAliasDetails. That method converts all shades in one batch call to the
 * shade service and pairs each converted shade back with its alias row.
 */
using Selratia.ColorHub.Domain.PackageAggregate;
using Selratia.ColorHub.Infrastructure.Repositories.Interfaces;
using Selratia.ColorHub.Services.Interfaces;

namespace Selratia.ColorHub.Services;

public class ShadeAliasService : IShadeAliasService
{
    private readonly IShadeAliasRepository shadeAliasRepository;
    private readonly IShadeService shadeService;

    public ShadeAliasService(IShadeAliasRepository shadeAliasRepository, IShadeService shadeService)
    {
        this.shadeAliasRepository = shadeAliasRepository;
        this.shadeService = shadeService;
    }

    public async Task<IList<ShadeAlias>> FindByIds(List<Guid> ids)
    {
        return await shadeAliasRepository.FindByIds(ids);
    }

    public async Task<IList<ShadeAlias>> RenameShades(Dictionary<Guid, string> input)
    {
        var shadeIds = input.Keys.ToList();
        var shadesAliases = (await shadeAliasRepository.FindByIds(shadeIds))
            .Select(alias =>
            {
                // Keys with no stored alias are simply absent from the update, while an alias
                // whose Id is not a key would make this indexer throw.
                alias.Name = input[alias.Id];
                return alias;
            }).ToList();
        return await shadeAliasRepository.BulkUpdate(shadesAliases);
    }

    public async Task<IList<ShadeColor>> GetShadesPerCollections(IList<Guid> collectionAliasIds)
    {
        return await shadeAliasRepository.ShadeColorsAndAliasesPerCollectionAliasesIds(collectionAliasIds);
    }

    public async Task<IList<ShadeAliasDetail>> RetrieveAndCreateShadeAliasIfNeededForCollections(Dictionary<Guid, List<Guid>> collectionAliasByCollection)
    {
        // The outer collection keys are ignored, and Distinct loads an alias id listed under
        // several collections only once, e.g. {A:[x,y], B:[y]} becomes [x,y].
        var collectionAliasIds = collectionAliasByCollection.Values.SelectMany(c => c).Distinct().ToList();
        return await RetrieveAndCreateShadeAliasDetails(collectionAliasIds);
    }

    public async Task<IList<ShadeAliasDetail>> RetrieveAndCreateShadeAliasIfNeededForCollections(Guid collectionAliasId)
    {
        return await RetrieveAndCreateShadeAliasDetails([collectionAliasId]);
    }

    private async Task<IList<ShadeAliasDetail>> RetrieveAndCreateShadeAliasDetails(List<Guid> collectionAliasIds)
    {
        var shadeAliasData = await shadeAliasRepository.ShadesAndAliasesPerCollectionAliasesIds(collectionAliasIds);
        // With no rows, the method returns early and the shade service is never called.
        if (shadeAliasData.Count == 0)
            return [];

        var shades = shadeAliasData.Select(d => d.Shade).ToList();

        // Extract colors for conversion (they're already loaded)
        Dictionary<Guid, Domain.ColorAggregate.Color> colors = new ();
        // Several rows can share one color, so TryAdd keeps the first instance per color id
        // instead of throwing on duplicates.
        foreach (var data in shadeAliasData)
        {
            colors.TryAdd(data.Color.Id, data.Color);
        }

        var shadeRgbDtos = await shadeService.ToShadesWithColorBatchAsync(shades, colors);
        var shadeRgbByGuid = new Dictionary<Guid, Selratia.ColorHub.Dtos.ShadeRgbDto>();
        foreach (var dto in shadeRgbDtos)
        {
            // TryAdd keeps the first DTO per id, so a repeated id from the batch conversion cannot
            // throw here.
            shadeRgbByGuid.TryAdd(dto.Id, dto);
        }

        var result = new List<ShadeAliasDetail>();
        foreach (var data in shadeAliasData)
        {
            // Rows whose shade got no converted DTO are dropped, so the result can be shorter than
            // the repository data; a shade on several rows yields one detail per row.
            if (shadeRgbByGuid.TryGetValue(data.Shade.Id, out var shadeRgbDto))
            {
                result.Add(data.Alias.ToDetail(shadeRgbDto, data.ShadePropertyType));
            }
        }

        return result;
    }

    public async Task<IList<ShadeAlias>> GetShadeAliasesByCollectionAliasId(Guid collectionAliasId)
    {
        return await shadeAliasRepository.ByCollectionAliasId(collectionAliasId);
    }

    public async Task<IList<ShadeAlias>> Add(IList<ShadeAlias> shadesAliases)
    {
        return await shadeAliasRepository.BulkSave(shadesAliases);
    }

    public async Task<IList<ShadeAlias>> Update(IList<ShadeAlias> shadesAliases)
    {
        return await shadeAliasRepository.BulkUpdate(shadesAliases);
    }

    public async Task<IList<ShadeAlias>> Remove(IList<ShadeAlias> shades)
    {
        return await shadeAliasRepository.BulkDelete(shades);
    }
}
