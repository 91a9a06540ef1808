/*
 * Copies a tolerance's type Oid, illuminant-observer code and its four inner and outer, lower and
 * upper bounds unchanged into the request-side tolerance DTO.
 */
using Selratia.BrandAndDesign.Abstractions.Dtos.Request;
using Selratia.BrandAndDesign.Backend.Adapters.Facades;

namespace Selratia.BrandAndDesign.Backend.Adapters.BrandMappers;

public static class BrandItemShadeToleranceMapper
{
    public static BrandItemShadeToleranceDto Map(ToleranceDpo dto)
    {
        return new BrandItemShadeToleranceDto(
            dto.ToleranceTypeOid,
            dto.IlluminantObserver,
            dto.LowerOuterTolerance,
            dto.LowerInnerTolerance,
            dto.UpperOuterTolerance,
            dto.UpperInnerTolerance
        );
    }
}
