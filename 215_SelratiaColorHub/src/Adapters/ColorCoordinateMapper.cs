/*
 * Converts colour coordinates between three shapes. Coordinates from the Colibri import DTO become
 * hub domain ColorCoordinate objects, and domain CieLabCoordinate or ColorCoordinate values become
 * the API ColorCoordinateDto. The illuminant/observer value goes through two mappers: one gives
 * the DTO enum, and the other gives the compute-side enum, whose DisplayName is carried along as
 * text.
 */
using Selratia.ColorHub.Abstractions.Dtos;
using Selratia.ColorHub.Abstractions.Dtos.FromColibriDtos;
using Selratia.ColorHub.Domain.ColorAggregate;
using Selratia.Compute.Abstractions.Enums;

namespace Selratia.ColorHub.Adapters;

public static class ColorCoordinateMapper
{
    public static ColorCoordinate Map(FromColibriColorCoordinateDto dto)
    {
        // L, a, b, C and h are copied unchanged, and only the illuminant/observer is translated to
        // the hub domain enum.
        return new ColorCoordinate(dto.CieL, dto.CieA, dto.CieB, dto.C, dto.H,
            IlluminantObserverEnumMapper.ToHubDomainEnum(dto.IlluminantObserver));
    }

    public static ColorCoordinateDto ToCoordinateDto(CieLabCoordinate cieLabCoordinate)
    {
        var illuminantEnum = IlluminantObserverEnumMapper.ToDtoEnum(cieLabCoordinate.IlluminantObserver);
        // The compute enum is used only for its DisplayName, which the DTO receives as a text
        // label beside the DTO enum.
        var computeIlluminantEnum =
            IlluminantObserverHubComputeMapper.ToComputeEnum(cieLabCoordinate.IlluminantObserver);

        return new ColorCoordinateDto(
            cieLabCoordinate.Ciel,
            cieLabCoordinate.Ciea,
            cieLabCoordinate.Cieb,
            cieLabCoordinate.C,
            cieLabCoordinate.H,
            illuminantEnum,
            computeIlluminantEnum.DisplayName!
        );
    }

    public static ColorCoordinateDto ToCoordinateDto(ColorCoordinate colorCoordinate)
    {
        var illuminantEnum = IlluminantObserverEnumMapper.ToDtoEnum(colorCoordinate.IlluminantObserver);
        var computeIlluminantEnum =
            IlluminantObserverHubComputeMapper.ToComputeEnum(colorCoordinate.IlluminantObserver);

        return new ColorCoordinateDto(
            colorCoordinate.Ciel,
            colorCoordinate.Ciea,
            colorCoordinate.Cieb,
            colorCoordinate.C,
            colorCoordinate.H,
            illuminantEnum,
            computeIlluminantEnum.DisplayName!
        );
    }
}
