/*
 * Turns a shade alias detail into an API alias keyed by its shade property type's Key.
 */
using Selratia.ColorHub.ApiExporter.ApiDtos;
using Selratia.ColorHub.Domain.PackageAggregate;

namespace Selratia.ColorHub.ApiExporter.Adapters;

public static class ShadeAliasMapper
{
    public static ShadeAliasApiDto? Map(ShadeAliasDetail shadeAliasDetail)
    {
        // Aliases with no property type have no key to export, so null is returned instead.
        if (shadeAliasDetail.ShadePropertyType != null)
        {
            return new ShadeAliasApiDto(
                shadeAliasDetail.ShadePropertyType.Key,
                shadeAliasDetail.Name
            );
        }

        return null;
    }
}
