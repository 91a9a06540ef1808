/*
 * Converts shades between the package JSON model and the domain. ToJson builds a JsonShade from an
 * API shade, and ToEntity builds a domain Shade, handing custom properties and tolerances to their
 * own mappers. The caller resolves the color, collection and brand item ids and passes them in.
 */
using Selratia.ColorHub.ApiExporter.ApiDtos;
using Selratia.ColorHub.Domain.ShadeAggregate;
using Selratia.ColorHub.PackageImporter.JsonModels;

namespace Selratia.ColorHub.PackageImporter.Mappers
{
    public static class JsonShadeMapper
    {
        public static Shade ToEntity(JsonShade shade, Guid colorId, Guid? collectionId, Guid? brandItemId)
        {
            // The first alias's Name takes precedence over shade.Name, and a null result becomes
            // an empty string. Example: Name "Red" with aliases [{Key "k", Name "Ruby"}] gives
            // "Ruby"; with no aliases it gives "Red".
            var name = shade.Aliases.Count > 0 ? shade.Aliases[0].Name : shade.Name;
            return new Shade(
            name ?? "",
            colorId,
            collectionId,
            brandItemId,
            shade.ShadeStatus,
            shade.Description,
            shade.CustomProperties.Select(JsonShadeCustomPropertyMapper.ToEntity).ToList(),
            shade.Sku,
            shade.Tolerances.Select(JsonShadeToleranceMapper.ToEntity).ToList(),
            shade.OffsetL,
            shade.OffsetA,
            shade.OffsetB,
            shade.OffsetGloss
            );
        }

        /// <summary>
        /// Keeps Name and every alias, so on reimport a shade takes its name from its first alias
        /// when it has one.
        /// </summary>
        public static JsonShade ToJson(ShadeRgbApiDto shade)
        {
            return new JsonShade(
                shade.Name,
                shade.Sku,
                shade.Description,
                shade.ColorNumber,
                shade.OffsetL,
                shade.OffsetA,
                shade.OffsetB,
                shade.OffsetGloss,
                shade.Status,
                shade.CustomProperties.Select(JsonShadeCustomPropertyMapper.ToJson).ToList(),
                shade.ShadeTolerances.Select(JsonShadeToleranceMapper.ToJson).ToList(),
                shade.ShadeAliases.Select(JsonShadeAliasMapper.ToJson).ToList());
        }
    }
}
