/*
 * Bundles a shade with names gathered for it: a collection name, or brand, sub-brand and brand
 * item details with their custom properties, or only the shade. ShadeId and CollectionId read
 * through to the wrapped shade, so they follow any replacement of Shade. Suppliers starts as an
 * empty list.
 */
using Selratia.ColorHub.Domain.BrandItemAggregate;
using Selratia.ColorHub.Domain.ShadeAggregate;
using Selratia.ColorHub.Infrastructure.DbContext;
using Selratia.ColorHub.Infrastructure.Repositories.Interfaces;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;

namespace Selratia.ColorHub.Infrastructure.Repositories;

public class ShadeWithCollectionBrandDetails
{
    public ShadeWithCollectionBrandDetails(Shade shade, string collectionName)
    {
        Shade = shade;
        CollectionName = collectionName;
    }

    /// <summary>
    /// This constructor leaves CollectionName null even when the shade has a CollectionId.
    /// </summary>
    public ShadeWithCollectionBrandDetails(Shade shade, string brandName, string subBrandName, string brandItemName, List<BrandItemCustomProperty> brandItemCustomProperties)
    {
        Shade = shade;
        BrandName = brandName;
        SubBrandName = subBrandName;
        BrandItemName = brandItemName;
        BrandItemCustomProperties = brandItemCustomProperties;
    }

    /// <summary>
    /// Only Shade is set here, so every name stays null, the custom property list is null, and
    /// Suppliers is empty.
    /// </summary>
    public ShadeWithCollectionBrandDetails(Shade shade)
    {
        Shade = shade;
    }

    public Shade Shade { get; set; }

    /// <summary>
    /// Reads Shade on each access rather than keeping a copy of the id.
    /// </summary>
    public Guid ShadeId => Shade.Id;

    public Guid? CollectionId => Shade.CollectionId;

    /// <summary>
    /// Entries of the shade's comma-separated "Suppliers" custom property.
    /// </summary>
    public List<string> Suppliers { get; set; } = [];

    public string? CollectionName { get; set; }
    
    public string? BrandName { get; set; }
    
    public string? SubBrandName { get; set; }
    
    public string? BrandItemName { get; set; }
    
    public List<BrandItemCustomProperty>? BrandItemCustomProperties { get; set; }
}
