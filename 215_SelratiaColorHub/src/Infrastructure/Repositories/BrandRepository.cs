/*
 * Provides brand data access built on the source-id repository. The id lookups and GetAll are
 * limited to top-level brands, meaning those with no ParentBrandId, and they load through
 * DefaultBrandIncludes. After loading, every brand item of a brand, and recursively of its
 * sub-brands, gets its ShadeIds filled by a separate query on the Shades set. Deletes run directly
 * in the database, removing direct sub-brands before the brand itself. Lookups that must find a
 * brand item throw not-found exceptions.
 */
using Selratia.ColorHub.Domain.BrandItemAggregate;
using Selratia.ColorHub.Domain.ShadeAggregate;
using Selratia.ColorHub.Exceptions;
using Selratia.ColorHub.Infrastructure.DbContext;
using Selratia.ColorHub.Infrastructure.Repositories.Interfaces;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;

namespace Selratia.ColorHub.Infrastructure.Repositories;

public class BrandRepository(
    IDbContextProvider<PosDbContext> contextProvider, ILogger<BaseRepository<Brand>> logger)
    : BaseSourceIdRepository<Brand>(contextProvider, () => contextProvider.GetDbContext().Brands, logger),
        IBrandRepository
{
    public override async Task<Brand?> FindById(Guid id)
    {
        var entity = await Dbset()
            .Where(b => b.ParentBrandId == null && b.Id == id)
            .DefaultBrandIncludes().FirstOrDefaultAsync();

        if (entity == null)
        {
            return null;
        }

        AttachShadeIdsToBrandItems(entity);

        return entity;
    }

    public override async Task<IList<Brand>> FindByIds(IEnumerable<Guid> ids)
    {
        var brands = await Dbset()
            .Where(b => b.ParentBrandId == null && ids.Contains(b.Id))
            .DefaultBrandIncludes().ToListAsync();

        brands.ForEach(AttachShadeIdsToBrandItems);

        return brands;
    }

    public async Task<Brand?> FindBySourceId(Guid sourceId)
    {
        // Unlike the id lookups, this does not require ParentBrandId to be null, so it can return
        // a sub-brand.
        var brand = await Dbset().DefaultBrandIncludes().FirstOrDefaultAsync(b => b.SourceId == sourceId);

        if (brand != null)
        {
            AttachShadeIdsToBrandItems(brand);
        }

        return brand;
    }

    public override async Task<IList<Brand>> GetAll()
    {
        var entity = await Dbset()
            .AsNoTracking()
            .Where(b => b.ParentBrandId == null)
            .DefaultBrandIncludes()
            .ToListAsync();

        entity.ForEach(AttachShadeIdsToBrandItems);

        return entity;
    }

    public async Task<Brand> Delete(Brand brand)
    {
        // Only the sub-brands loaded into brand.SubBrands are deleted. Both deletes run directly
        // in the database, sub-brands first, and bypass the change tracker.
        var subBrandIds = brand.SubBrands.Select(s => s.Id);

        await Dbset().Where(b => subBrandIds.Contains(b.Id)).ExecuteDeleteAsync();
        await Dbset().Where(b => b.Id == brand.Id).ExecuteDeleteAsync();

        return brand;
    }

    public async Task<int> Delete(Guid id)
    {
        // This goes through the top-level FindById, so the id of a sub-brand throws
        // BrandNotFoundException. Otherwise the result is always 1.
        var entity = await FindById(id);
        if (entity == null)
        {
            throw new BrandNotFoundException(id);
        }

        await Delete(entity);

        return 1;
    }

    /// <summary>
    /// Retrieves a BrandItem entity by its ID.
    /// </summary>
    /// <param name="brandItemId">The ID of the BrandItem to be retrieved.</param>
    /// <returns>BrandItem entity.</returns>
    /// <exception cref="BrandItemNotFoundException">Exception thrown when the BrandItem is not found.</exception>
    public async Task<BrandItem> GetBrandItem(Guid brandItemId)
    {
        var brandItem = await ContextProvider.GetDbContext()
            .BrandItems.FirstOrDefaultAsync(bi => bi.Id == brandItemId);

        if (brandItem == null)
        {
            throw new BrandItemNotFoundException(brandItemId);
        }

        AttachShadeIdsToBrandItem(brandItem);

        return brandItem;
    }

    /// <summary>
    /// The top-level brand that holds the brand item itself or in one of its direct sub-brands.
    /// </summary>
    /// <exception cref="BrandItemNotFoundException">No top-level brand holds the brand item.</exception>
    public async Task<Brand?> GetBrandByBrandItem(Guid brandItemId)
    {
        // If several top-level brands hold the item, the first one the query returns is used.
        var brand = (await GetBrandsByBrandItems([brandItemId])).FirstOrDefault();
        if (brand == null)
        {
            throw new BrandItemNotFoundException(brandItemId);
        }

        return brand;
    }

    /// <summary>
    /// The top-level brands that hold any of the brand items themselves or in a direct sub-brand;
    /// ids that no brand holds are skipped.
    /// </summary>
    public async Task<IList<Brand>> GetBrandsByBrandItems(IList<Guid> brandItemIds)
    {
        var brands = await Dbset()
            .Where(b => b.ParentBrandId == null
                        && (b.BrandItems.Any(bi => brandItemIds.Contains(bi.Id))
                            || b.SubBrands.Any(sb => sb.BrandItems.Any(bi => brandItemIds.Contains(bi.Id)))))
            .DefaultBrandIncludes().ToListAsync();

        brands.ForEach(AttachShadeIdsToBrandItems);

        return brands;
    }

    private void AttachShadeIdsToBrandItems(Brand brand)
    {
        foreach (var brandItem in brand.BrandItems)
        {
            AttachShadeIdsToBrandItem(brandItem);
        }

        // The recursion also fills sub-brands of sub-brands, as far down as they were loaded.
        brand.SubBrands.ForEach(AttachShadeIdsToBrandItems);
    }

    private void AttachShadeIdsToBrandItem(BrandItem brandItem)
    {
        // Each brand item runs its own query. For example, a brand with 3 items plus one sub-brand
        // with 2 items triggers 5 shade queries. An item with no shades gets an empty set.
        brandItem.ShadeIds = ContextProvider.GetDbContext()
            .Shades.Where(s => s.BrandItemId == brandItem.Id)
            .Select(s => s.Id)
            .ToHashSet();
    }
}
