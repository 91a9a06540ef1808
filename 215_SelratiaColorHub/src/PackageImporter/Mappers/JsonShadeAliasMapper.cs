/*
 * Copies a shade alias's Key and Name from its API DTO into the JSON model; JsonShadeMapper.ToJson
 * uses it for a shade's aliases.
 */
using Selratia.ColorHub.ApiExporter.ApiDtos;
using Selratia.ColorHub.Domain.ColorAggregate;
using Selratia.ColorHub.PackageImporter.JsonModels;

namespace Selratia.ColorHub.PackageImporter.Mappers
{
    public static class JsonShadeAliasMapper
    {
        public static JsonShadeAlias ToJson(ShadeAliasApiDto shadeAliasApiDto)
        {
            return new JsonShadeAlias(shadeAliasApiDto.Key, shadeAliasApiDto.Name);
        }
    }
}
