/*
 * Maps shade tolerances: ToEntity builds a domain ShadeTolerance from the JSON form on import, and
 * ToJson builds the JSON form from the API DTO on export.
 */
using Selratia.ColorHub.Adapters;
using Selratia.ColorHub.ApiExporter.ApiDtos;
using Selratia.ColorHub.Domain.ColorAggregate;
using Selratia.ColorHub.Domain.ShadeAggregate;
using Selratia.ColorHub.PackageImporter.JsonModels;

namespace Selratia.ColorHub.PackageImporter.Mappers
{
    public static class JsonShadeToleranceMapper
    {
        public static ShadeTolerance ToEntity(JsonShadeTolerance tolerance)
        {
            // ToleranceTypeName is not passed on; the entity gets only the tolerance type id.
            return new ShadeTolerance(tolerance.ToleranceTypeId, tolerance.IlluminantObserverEnum, tolerance.LowerOuter, tolerance.LowerInner, tolerance.UpperInner, tolerance.UpperOuter);
        }
        public static JsonShadeTolerance ToJson(ShadeToleranceApiDto shadeToleranceApiDto)
        {
            // ToHubDomainEnum converts the DTO's nested illuminant/observer enum to the domain
            // enum, while both tolerance-type fields and all four limits are copied as they are,
            // including nulls in the lower limits.
            return new JsonShadeTolerance(shadeToleranceApiDto.IlluminantObserverDto.IlluminantObserverDtoEnum.ToHubDomainEnum(), shadeToleranceApiDto.ToleranceTypeId, shadeToleranceApiDto.ToleranceTypeName,
                shadeToleranceApiDto.LowerOuterTolerance, shadeToleranceApiDto.LowerInnerTolerance,
                shadeToleranceApiDto.UpperInnerTolerance, shadeToleranceApiDto.UpperOuterTolerance);
        }
    }
}
