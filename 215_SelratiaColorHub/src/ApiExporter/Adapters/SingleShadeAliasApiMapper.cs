/*
 * Builds the API DTO for one single-shade alias. It copies the alias id, name, shade id and dealer
 * package, and embeds the shade and a minimal copy of its collection.
 */
using Selratia.ColorHub.Domain.PackageAggregate;
using Selratia.ColorHub.ApiExporter.ApiDtos;
using System.Collections.Generic;

namespace Selratia.ColorHub.ApiExporter.Adapters;

public static class SingleShadeAliasApiMapper
{
    public static SingleShadeAliasApiDto Map(SingleShadeAliasDetail singleShadeAliasDetail)
    {
        var collection = singleShadeAliasDetail.Entity.Collection;
        // The collection's name fills both name arguments. The numeric argument is 0 and the shade
        // list is empty, so no shades are nested under it.
        return new SingleShadeAliasApiDto(
            singleShadeAliasDetail.Id,
            singleShadeAliasDetail.Entity.Shade.Name,
            singleShadeAliasDetail.Name,
            singleShadeAliasDetail.ShadeId,
            singleShadeAliasDetail.DealerPackageId,
            new CollectionApiDto(
                collection.Id,
                collection.Name,
                collection.Name,
                0,
                collection.CreationDate,
                collection.ModificationDate,
                new List<ShadeApiDto>()
            ),
            singleShadeAliasDetail.Entity.Shade
        );
    }
}
