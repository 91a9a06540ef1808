/*
 * Converts collections from the package JSON model into the domain entity on import, and from the
 * API DTO into the JSON model on export. Export keeps only the SKU of each shade.
 */
using System.Linq;
using Selratia.ColorHub.ApiExporter.ApiDtos;
using Selratia.ColorHub.Domain.CollectionAggregate;
using Selratia.ColorHub.PackageImporter.JsonModels;

namespace Selratia.ColorHub.PackageImporter.Mappers;

public static class JsonCollectionMapper
{
    public static Collection ToEntity(JsonCollection collection)
    {
        // A null JSON name becomes an empty string, so the entity always gets a non-null name.
        return new Collection(collection.Name ?? "");
    }

    public static JsonCollection ToJson(CollectionWithShadesApiDto collectionApiDto)
    {
        // A non-empty NameOverride is used; a null or empty one falls back to Name.
        return new JsonCollection(
            name: !string.IsNullOrEmpty(collectionApiDto.NameOverride)
                ? collectionApiDto.NameOverride
                : collectionApiDto.Name,
            priority: collectionApiDto.Priority,
            shadeSkus: collectionApiDto.Shades.Select(s => s.Sku).ToList());
    }
}
