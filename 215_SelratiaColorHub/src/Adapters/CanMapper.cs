/*
 * Builds a domain Can from a FromColibriCanDto. The unit goes through UnitEnumMapper, and each
 * component DTO goes through the private overload below, keeping the DTO's component order.
 */
using Selratia.ColorHub.Abstractions.Dtos.FromColibriDtos;
using Selratia.ColorHub.Domain.CanAggregate;
using CanComponent = Selratia.ColorHub.Domain.CanAggregate.CanComponent;

namespace Selratia.ColorHub.Adapters;

public static class CanMapper
{
    public static Can Map(FromColibriCanDto dto)
    {
        return new Can(
            dto.SourceId,
            dto.Name,
            UnitEnumMapper.DtoToUnitEnum(dto.Unit),
            dto.Nominal,
            dto.Prefilled,
            dto.Max,
            dto.Max,
            dto.Components.Select(Map).ToList()
        );
    }
    
    /// <summary>
    /// Copies only the binder source id, the ingredient source id and the prefilled percentage, and
    /// does no checks.
    /// </summary>
    private static CanComponent Map(FromColibriCanComponentDto dto)
    {
        return new CanComponent(dto.BinderSourceId, dto.IngredientSourceId, dto.PercentageOfPrefilled);
    }
}
