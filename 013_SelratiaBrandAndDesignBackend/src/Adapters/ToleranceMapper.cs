/*
 * Converts a tolerance DTO into a ToleranceDpo by passing its six fields positionally in the order
 * the target constructor expects.
 */
using Selratia.BrandAndDesign.Backend.Adapters.Facades;
using Selratia.BrandAndDesign.Backend.Infrastructure.SelratiaApi.Dtos;

namespace Selratia.BrandAndDesign.Backend.Adapters;

public static class ToleranceMapper
{
    public static ToleranceDpo Map(ToleranceDto dto) =>
        new(
            dto.ToleranceTypeOid,
            dto.IlluminantObserver,
            dto.LowerOuterTolerance,
            dto.LowerInnerTolerance,
            dto.UpperOuterTolerance,
            dto.UpperInnerTolerance
        );
}
