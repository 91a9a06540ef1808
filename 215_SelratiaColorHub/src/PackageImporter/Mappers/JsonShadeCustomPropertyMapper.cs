/*
 * Maps a shade custom property both ways without changing its two strings: ToEntity builds the
 * domain object on import, and ToJson builds the JSON form from the API DTO on export.
 */
using Selratia.ColorHub.ApiExporter.ApiDtos;
using Selratia.ColorHub.Domain.ShadeAggregate;
using Selratia.ColorHub.PackageImporter.JsonModels;

namespace Selratia.ColorHub.PackageImporter.Mappers
{
    public static class JsonShadeCustomPropertyMapper
    {
        public static ShadeCustomProperty ToEntity(JsonShadeCustomProperty customProperty)
        {
            return new ShadeCustomProperty(customProperty.PropertyTypeId, customProperty.Value);
        }
        public static JsonShadeCustomProperty ToJson(ShadeCustomPropertyApiDto customPropertyApiDto)
        {
            return new JsonShadeCustomProperty(customPropertyApiDto.PropertyTypeId, customPropertyApiDto.Value);
        }
    }
}
