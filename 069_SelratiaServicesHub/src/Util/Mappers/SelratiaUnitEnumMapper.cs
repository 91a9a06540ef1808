/*
 * Picks litres only for the LIQUID formulation type; any other value, including null, maps to
 * kilograms.
 */
using Selratia.ColorHub.Abstractions.Enums;

namespace Selratia.Services.Hub.Util.Mappers;

public static class SelratiaUnitEnumMapper
{
    public static UnitDtoEnum Map(Domain.Constants.FORMULATION_TYPE? formulationType)
    {
        return formulationType == Domain.Constants.FORMULATION_TYPE.LIQUID
            ? UnitDtoEnum.Liter
            : UnitDtoEnum.Kg;
    }
}
