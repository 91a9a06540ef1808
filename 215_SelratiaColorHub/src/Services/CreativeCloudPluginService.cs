/*
 * Builds the Creative Cloud plugin response. It runs a shade search with the caller's criteria and
 * loads the colors, collections and brands those shades reference. It then groups the shades
 * twice: once under their collections, and once inside the brand tree. The same shade sequence and
 * the single color list fetched up front are passed to every fetch and mapping step. Brands nest
 * recursively through sub-brands, and shades attach only at brand-item level.
 */
using Selratia.ColorHub.Abstractions.Dtos.CreativeCloudPlugin;
using Selratia.ColorHub.Abstractions.Dtos.Pagination;
using Selratia.ColorHub.Domain.BrandItemAggregate;
using Selratia.ColorHub.Domain.CollectionAggregate;
using Selratia.ColorHub.Domain.ColorAggregate;
using Selratia.ColorHub.Domain.ShadeAggregate;
using Selratia.ColorHub.Infrastructure.Repositories.Interfaces;
using Selratia.ColorHub.Services.Interfaces;

namespace Selratia.ColorHub.Services;

/// <summary>
/// Service for searching shades and returning CC-style nested structure.
/// </summary>
public class CreativeCloudPluginService
{
  private readonly IShadeService shadeService;
  private readonly ICollectionService collectionService;
  private readonly IBrandService brandService;
  private readonly IColorRepository colorRepository;

  public CreativeCloudPluginService(
    IShadeService shadeService,
    ICollectionService collectionService,
    IBrandService brandService,
    IColorRepository colorRepository)
  {
    this.shadeService = shadeService;
    this.collectionService = collectionService;
    this.brandService = brandService;
    this.colorRepository = colorRepository;
  }

  public async Task<CcPluginDto> SearchShades(CcPluginShadeSearchDto searchDto)
  {
    AllShadePaginationFilteringDto shadeFilter = CreateShadeFilter(searchDto);
    IList<Infrastructure.Repositories.ShadeWithCollectionBrandDetails> shades = await shadeService.GetAllShadesByFilter(shadeFilter);

    // A lazy projection over the already-loaded list, so each fetch and mapping step enumerates it
    // again.
    IEnumerable<Shade> shadeEnumerable = shades.Select((Infrastructure.Repositories.ShadeWithCollectionBrandDetails s) => {
      return s.Shade;
    });

    // The color list must cover every shade's ColorId. Both shade mappers look colors up with
    // First, which throws InvalidOperationException when a color is missing.
    IList<Color>? colors = await FetchColors(shadeEnumerable);
    IList<Collection>? collections = await FetchCollections(shadeEnumerable);
    IList<Brand>? brands = await FetchBrands(shadeEnumerable);

    List<CcCollectionDto> collectionIndex = MapCollectionsToDtos(shadeEnumerable, collections, colors);
    List<CcBrandDto> brandIndex = MapBrandsToDtos(shadeEnumerable, brands, colors);

    return new CcPluginDto(collectionIndex, brandIndex);
  }

  /// <summary>
  /// Copies the nine name and SKU criteria one to one. Any other members of the filter keep their
  /// default values.
  /// </summary>
  private static AllShadePaginationFilteringDto CreateShadeFilter(CcPluginShadeSearchDto searchDto)
  {
    return new AllShadePaginationFilteringDto
    {
      ShadeName = searchDto.ShadeName,
      ShadeSku = searchDto.ShadeSku,
      CollectionName = searchDto.CollectionName,
      BrandName = searchDto.BrandName,
      SubBrandName = searchDto.SubBrandName,
      BrandItemName = searchDto.BrandItemName,
      BrandSku = searchDto.BrandSku,
      SubBrandSku = searchDto.SubBrandSku,
      BrandItemSku = searchDto.BrandItemSku
    };
  }

  private async Task<IList<Color>> FetchColors(IEnumerable<Shade> shades)
  {
    // Shades that share a color produce repeated ids, which are passed to the repository as they
    // are.
    IEnumerable<Guid> colorIds = shades.Select((Shade s) => {
      return s.ColorId;
    });
    return await colorRepository.FindByIds(colorIds);
  }

  private async Task<IList<Collection>> FetchCollections(IEnumerable<Shade> shades)
  {
    // Shades without a collection are skipped here, so they can appear only in the brand index,
    // and only if they have a brand item.
    List<Guid> collectionIds = shades
        .Where((Shade s) => {
          return s.CollectionId.HasValue;
        })
        .Select((Shade s) => {
          return s.CollectionId!.Value;
        })
        .ToList();
    return await collectionService.GetCollectionsByIds(collectionIds);
  }

  private async Task<IList<Brand>> FetchBrands(IEnumerable<Shade> shades)
  {
    // Shades with no brand item never reach the brand index. The brand service resolves the
    // remaining brand item ids to brands.
    List<Guid> brandItemIds = shades
        .Where((Shade s) => {
          return s.BrandItemId.HasValue;
        })
        .Select((Shade s) => {
          return s.BrandItemId!.Value;
        })
        .ToList();
    return await brandService.GetBrandsByBrandItems(brandItemIds);
  }

  private List<CcCollectionDto> MapCollectionsToDtos(
      IEnumerable<Shade> shades,
      IList<Collection> collections,
      IList<Color> colors)
  {
    // Output follows the order of the collections returned by the service. A collection with no
    // matching shade still yields a DTO with an empty shade list.
    return collections.Select((Collection collection) => {
      var shadesInCollection = shades
              .Where((Shade s) => {
                return s.CollectionId == collection.Id;
              })
              .Select((Shade s) => {
                // Throws InvalidOperationException if FetchColors did not return this shade's
                // color.
                Color color = colors.First((Color c) => {
                  return c.Id == s.ColorId;
                });
                return Adapters.CreativeCloudPlugin.CcShadeMapper.Map(s, color);
              })
              .ToList();
      return new CcCollectionDto(
              name: collection.Name,
              shades: shadesInCollection);
    }).ToList();
  }

  private List<CcBrandDto> MapBrandsToDtos(
      IEnumerable<Shade> shades,
      IList<Brand> brands,
      IList<Color> colors)
  {
    return brands.Select((Brand brand) => {
      return MapBrandToDto(brand, shades, colors);
    }).ToList();
  }

  /// <summary>
  /// Recurses into SubBrands with the same shade and color lists. Each sub-brand becomes a nested
  /// CcBrandDto with its own items and properties.
  /// </summary>
  private CcBrandDto MapBrandToDto(Brand brand, IEnumerable<Shade> shades, IList<Color> colors)
  {
    var brandProperties = brand.CustomProperties
            .Select(Adapters.CreativeCloudPlugin.CcBrandCustomPropertyMapper.Map)
            .ToList();
    var brandItems = brand.BrandItems
            .Select((BrandItem brandItem) => {
              return MapBrandItemToDto(brandItem, shades, colors);
            })
            .ToList();
    var subBrands = brand.SubBrands
            .Select((Brand subBrand) => {
              return MapBrandToDto(subBrand, shades, colors);
            })
            .ToList();

    return new CcBrandDto(
            name: brand.Name,
            sku: brand.Sku,
            description: brand.Description,
            customProperties: brandProperties,
            subBrands: subBrands,
            brandItems: brandItems);
  }

  private CcBrandItemDto MapBrandItemToDto(BrandItem brandItem, IEnumerable<Shade> shades, IList<Color> colors)
  {
    // Each brand item collects the shades whose BrandItemId equals its Id. Colors are resolved the
    // same way as in the collection mapping, and a missing color throws the same exception.
    var shadesInBrandItem = shades
            .Where((Shade s) => s.BrandItemId == brandItem.Id)
            .Select(s =>
            {
              var color = colors.First(c => c.Id == s.ColorId);
              return Adapters.CreativeCloudPlugin.CcShadeMapper.Map(s, color);
            })
            .ToList();

    // Uses the same mapper as brand-level custom properties, so brand and brand-item properties
    // share one DTO shape.
    var customProperties = brandItem.CustomProperties
            .Select(Adapters.CreativeCloudPlugin.CcBrandCustomPropertyMapper.Map)
            .ToList();

    return new CcBrandItemDto(
            name: brandItem.Name,
            sku: brandItem.Sku,
            description: brandItem.Description,
            shades: shadesInBrandItem,
            customProperties: customProperties);
  }
}
