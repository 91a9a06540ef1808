using Selratia.ColorHub.Domain.BrandItemAggregate;
using Microsoft.EntityFrameworkCore;

namespace Selratia.ColorHub.Infrastructure.Repositories;

/// <summary>
/// Extension methods centralising the default include chain for <see cref="Brand"/>.
/// </summary>
public static class BrandQueryExtensions
{
    /// <summary>
    /// Applies the standard eager-load chain for brands:
    /// CustomProperties, BrandItems (with nested Images → MeasurementPoints and CustomProperties),
    /// and SubBrands (with their CustomProperties and BrandItems).
    /// </summary>
    public static IQueryable<Brand> DefaultBrandIncludes(this IQueryable<Brand> query)
    {
        // BrandItems and SubBrands are each included again for every second branch, because one
        // ThenInclude chain follows a single path and EF Core merges the repeated Include calls
        // into one load. Dropping a repeat loses either CustomProperties or the images with their
        // MeasurementPoints at that level.
        return query
            .Include(b => b.CustomProperties)
            .Include(b => b.BrandItems)
                .ThenInclude(bi => bi.CustomProperties)
            .Include(b => b.BrandItems)
                .ThenInclude(bi => bi.BrandItemImages)
                    .ThenInclude(bim => bim.MeasurementPoints)
            .Include(b => b.SubBrands)
                .ThenInclude(sb => sb.CustomProperties)
            .Include(b => b.SubBrands)
                .ThenInclude(sb => sb.BrandItems)
                    .ThenInclude(bi => bi.CustomProperties)
            .Include(b => b.SubBrands)
                .ThenInclude(sb => sb.BrandItems)
                    .ThenInclude(bi => bi.BrandItemImages)
                        .ThenInclude(bim => bim.MeasurementPoints);
    }
}
