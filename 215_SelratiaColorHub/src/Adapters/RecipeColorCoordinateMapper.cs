/*
 * Converts recipe colour coordinates between the incoming import DTO, the domain object and the
 * outgoing coordinate DTO. L, a, b, C and h are copied unchanged, and only the illuminant/observer
 * value is translated through separate enum mappers.
 */
using Selratia.ColorHub.Abstractions.Dtos;
using Selratia.ColorHub.Abstractions.Dtos.FromColibriDtos;
using Selratia.ColorHub.Domain.RecipeAggregate;

namespace Selratia.ColorHub.Adapters;

public static class RecipeColorCoordinateMapper
{
    public static RecipeColorCoordinate Map(FromColibriColorCoordinateDto dto)
    {
        return new RecipeColorCoordinate(
            ciel: dto.CieL,
            ciea: dto.CieA,
            cieb: dto.CieB,
            c: dto.C,
            h: dto.H,
            IlluminantObserverEnumMapper.ToHubDomainEnum(dto.IlluminantObserver));
    }

    public static ColorCoordinateDto ToCoordinateDto(RecipeColorCoordinate recipeCoordinate)
    {
        // The outgoing DTO carries the illuminant/observer twice: as the DTO enum, and as the
        // display name of the compute-side value obtained through a second mapper from the same
        // domain value.
        var observerEnum             = IlluminantObserverEnumMapper.ToDtoEnum(recipeCoordinate.IlluminantObserver);
        var computeIlluminantObserver = IlluminantObserverHubComputeMapper.ToComputeEnum(recipeCoordinate.IlluminantObserver);

        return new ColorCoordinateDto(
            recipeCoordinate.Ciel,
            recipeCoordinate.Ciea,
            recipeCoordinate.Cieb,
            recipeCoordinate.C,
            recipeCoordinate.H,
            observerEnum,
            computeIlluminantObserver.DisplayName
        );
    }
}
