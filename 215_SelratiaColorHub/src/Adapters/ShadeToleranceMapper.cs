/*
 * Converts shade tolerances from three inbound DTO shapes into the domain ShadeTolerance, and
 * converts them back into a ShadeToleranceDto for output. Outbound mapping looks up the tolerance
 * type in the attribute catalog and pairs the observer's display name with its DTO enum. A
 * tolerance whose type is not in that catalog yields null instead of a DTO.
 */
using Selratia.ColorHub.Abstractions.Dtos;
using Selratia.ColorHub.Abstractions.Dtos.FromColibriDtos;
using Selratia.ColorHub.Domain.ShadeAggregate;
using Selratia.ColorHub.Dtos;
using Selratia.Compute.Attributes.Abstractions.Enums;

namespace Selratia.ColorHub.Adapters;

public static class ShadeToleranceMapper
{
    public static ShadeTolerance Map(FromColibriToleranceDto dto)
    {
        // The illuminant observer is cast by its numeric value, so the incoming numbers must line
        // up with the domain enum. A number with no named member still casts without error.
        return new ShadeTolerance(dto.ToleranceTypeOid, (Domain.ColorAggregate.IlluminantObserverEnum) dto.IlluminantObserverEnum, dto.LowerOuterTolerance,
            dto.LowerInnerTolerance, dto.UpperInnerTolerance, dto.UpperOuterTolerance);
    }

    public static ShadeTolerance Map(ShadeToleranceDto dto)
    {
        // Unlike the other two overloads, this one converts the enum through a mapper instead of
        // casting it, and it takes the tolerance type id from the nested type DTO.
        return new ShadeTolerance(dto.ShadeToleranceTypeDto.Id, IlluminantObserverEnumMapper.ToHubDomainEnum(dto.IlluminantObserverDto.IlluminantObserverDtoEnum),
            dto.LowerOuterTolerance, dto.LowerInnerTolerance, dto.UpperInnerTolerance, dto.UpperOuterTolerance);
    }

    public static ShadeTolerance Map(BrandItemShadeToleranceDto dto)
    {
        return new ShadeTolerance(dto.ToleranceTypeOid, (Domain.ColorAggregate.IlluminantObserverEnum) dto.IlluminantObserver, dto.LowerOuterTolerance,
            dto.LowerInnerTolerance, dto.UpperInnerTolerance, dto.UpperOuterTolerance);
    }

    public static ShadeToleranceDto? ToShadeToleranceDto(ShadeTolerance shadeTolerance)
    {
        var attribute = GetShadeToleranceType(shadeTolerance.ToleranceTypeId);
        if (attribute == null)
        {
            return null;
        }

        var computeObserver = IlluminantObserverHubComputeMapper.ToComputeEnum(shadeTolerance.IlluminantObserver);
        return new ShadeToleranceDto(
            shadeTolerance.Id.ToString(),
            attribute,
            new Selratia.ColorHub.Abstractions.Dtos.IlluminantObserverDto(
                computeObserver.DisplayName,
                IlluminantObserverEnumMapper.ToDtoEnum(shadeTolerance.IlluminantObserver)
            ),
            shadeTolerance.LowerOuterTolerance,
            shadeTolerance.LowerInnerTolerance,
            shadeTolerance.UpperInnerTolerance,
            shadeTolerance.UpperOuterTolerance
        );
    }
    
    private static ShadeToleranceTypeDto? GetShadeToleranceType(Guid toleranceTypeId)
    {
        // The boolean result of the lookup is ignored. A missing attribute is detected instead by
        // checking the out value for null.
        AttributeTypeCore.TryGetFromAttributeOid(toleranceTypeId, out var attribute);
        if (attribute != null)
        {
            return new ShadeToleranceTypeDto(attribute.AttributeOid, attribute.DisplayName!);
        }

        return null;
    }
}
