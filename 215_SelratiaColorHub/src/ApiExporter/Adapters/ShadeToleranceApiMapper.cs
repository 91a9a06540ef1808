/*
 * Flattens a shade tolerance for the API. The tolerance type's id and name become separate fields,
 * the illuminant/observer goes through its API mapper, and the four lower and upper bounds are
 * copied unchanged.
 */
using Selratia.ColorHub.Abstractions.Dtos;
using Selratia.ColorHub.ApiExporter.ApiDtos;

namespace Selratia.ColorHub.ApiExporter.Adapters;

public static class ShadeToleranceApiMapper
{
    public static ShadeToleranceApiDto Map(ShadeToleranceDto shadeToleranceDto)
    {
        return new ShadeToleranceApiDto(
            shadeToleranceDto.Id,
           IlluminantObserverApiMapper.Map(shadeToleranceDto.IlluminantObserverDto),
            shadeToleranceDto.ShadeToleranceTypeDto.Id,
            shadeToleranceDto.ShadeToleranceTypeDto.Name,
            shadeToleranceDto.LowerOuterTolerance,
            shadeToleranceDto.LowerInnerTolerance,
            shadeToleranceDto.UpperInnerTolerance,
            shadeToleranceDto.UpperOuterTolerance
        );
    }
}
