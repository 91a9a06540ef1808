/*
 * Replaces a pushed brand in storage: any stored brand with the same source id is deleted together
 * with the shades and colors its items reference, then the pushed brand is mapped, a new shade and
 * color are created for each pushed shade of each item, and the brand, shades and colors are
 * saved. Shade creation also remaps measurement points in the item images from the pushed shade
 * ids to the new shade ids. The class also lists all brands as DTOs, returns a brand item's shades
 * through the shade service, and looks up brands by brand item ids.
 */
using Selratia.ColorHub.Abstractions.Dtos;
using Selratia.ColorHub.Adapters;
using Selratia.ColorHub.Adapters.BrandItems;
using Selratia.ColorHub.Domain.BrandItemAggregate;
using Selratia.ColorHub.Domain.ColorAggregate;
using Selratia.ColorHub.Domain.ShadeAggregate;
using Selratia.ColorHub.Dtos;
using Selratia.ColorHub.Infrastructure.Repositories.Interfaces;
using Selratia.ColorHub.Services.Interfaces;
using Microsoft.Extensions.Logging;

namespace Selratia.ColorHub.Services;

public class BrandService : IBrandService {
    private readonly IBrandRepository brandRepository;
    private readonly IShadeService shadeService;
    private readonly IPosSettingsService posSettingsService;
    private readonly ILogger<IBrandService> logger;

    public BrandService(IBrandRepository brandRepository, IShadeService shadeService,
        IPosSettingsService posSettingsService, ILogger<IBrandService> logger) {
        this.brandRepository = brandRepository;
        this.posSettingsService = posSettingsService;
        this.shadeService = shadeService;
        this.logger = logger;
    }

    public async Task CreateOrUpdateBrand(BrandPushDto pushedBrandDto) {
        Brand? existingBrand = await brandRepository.FindBySourceId(pushedBrandDto.SourceId);
        //mapping the brand after having the existing brand retrieved, so we can reuse ids for BrandItems, to link shades to them.
        Brand newBrand = BrandMapper.MapFromDto(pushedBrandDto);
        
        if (existingBrand is not null) {

            var existingBrandItems = new Dictionary<Guid, BrandItem>();
            existingBrand.GetBrandItems(existingBrandItems);
            // Flattens the shade ids of every existing item so their shades and colors are removed
            // before the brand itself is deleted.
            var existingBrandItemShadeIds = existingBrandItems.SelectMany(bi => bi.Value.ShadeIds).ToList();
            await shadeService.DeleteShadesAndColors(existingBrandItemShadeIds);

            await brandRepository.Delete(existingBrand);
        }
        
        
        var pushedBrandItems = new List<BrandItemPushDto>();
        pushedBrandDto.GetPushedBrandItems(pushedBrandItems);
        // The dictionary is indexed below by each pushed item's SourceId, so a pushed item with no
        // matching mapped item throws KeyNotFoundException.
        var newBrandItems = new Dictionary<Guid, BrandItem>();
        newBrand.GetBrandItems(newBrandItems);
        var newColors = new List<Color>();
        var newShades = new List<Shade>();
        // Shades and colors for all items collect in the two shared lists and are saved in one
        // call after the brand, so the brand exists before its shades are stored.
        foreach (BrandItemPushDto pushedBrandItem in pushedBrandItems) {
                await CreateBrandItemShades(pushedBrandItem.Shades, newBrandItems[pushedBrandItem.SourceId], newShades, newColors);
        }
        await brandRepository.Save(newBrand);

        await shadeService.SaveShadesAndColors(newShades, newColors);
    }

    /// <summary>
    /// Loads every stored brand and maps each to one DTO, pre-sizing the list to the count
    /// retrieved.
    /// </summary>
    public async Task<IList<BrandDto>> SearchBrands(BrandItemSearchDto brandItemSearchDto) {
        IList<Brand> retrieved = await brandRepository.GetAll();
        var brandDtos = new List<BrandDto>(retrieved.Count);
        foreach (Brand brand in retrieved) brandDtos.Add(BrandMapper.Map(brand));

        return brandDtos;
    }

    public async Task<IList<ShadeRgbDto>> GetBrandItemShades(Guid brandItemId) {
        BrandItem brandItem = await brandRepository.GetBrandItem(brandItemId);
        // The collection expression copies the item's ShadeIds into a new list for the lookup.
        return await shadeService.GetShadesByIds([.. brandItem.ShadeIds]);
    }

    public async Task<IList<Brand>> GetBrandsByBrandItems(IList<Guid> brandItemIds) =>
        await brandRepository.GetBrandsByBrandItems(brandItemIds);

    /// <summary>
    /// The default illuminant/observer is fetched once per brand item and applied to every color
    /// mapped for it. Each shade gets its own new color, and offsets that are absent default to 0.
    /// A mapping failure stops the whole item; the original exception appears only in the log
    /// entry, since the rethrown exception carries just the shade id.
    /// </summary>
    private async Task CreateBrandItemShades(IList<BrandShadePushDto> brandColors, BrandItem brandItem, List<Shade> newShades,
        List<Color> newColors) {
        ColorHub.Domain.ColorAggregate.IlluminantObserverEnum illuminantObserver =
            await posSettingsService.GetDefaultIlluminantObserver();

        foreach (BrandShadePushDto brandColor in brandColors)
            try {
                Color color = ColorMapper.Map(brandColor, illuminantObserver);
                //we need to create a new color for each Shade.
                newColors.Add(color);
                var shade = new Shade(brandColor.Name, color.Id, null, brandItem.Id, ShadeStatus.Original,
                    brandColor.Description, brandColor.CustomProperties.Select(CustomPropertyMapper.ToShadeCustomProperty)
                        .ToList(), brandColor.Sku, brandColor.Tolerances.Select(ShadeToleranceMapper.Map).ToList(),
                    brandColor.OffsetL ?? 0, brandColor.OffsetA ?? 0, brandColor.OffsetB ?? 0, brandColor.OffsetGloss ?? 0);
                newShades.Add(shade);
                // Points measurement points in this item's images from the pushed shade id to the
                // newly created shade's id.
                brandItem.BrandItemImages.ForEach(bii => bii.RemapMeasurementPointShades(brandColor.ShadeId, shade.Id));
            } catch (Exception ex) {
                logger.LogError(ex, "Error mapping color with Shade Id '{shadeId}'.", brandColor.ShadeId);
                throw new Exception($"Error mapping color with Shade Id '{brandColor.ShadeId}'.");
            }
    }
}
