/*
 * Translates units between the DTO and domain enums, pairing Gram with the DTO spelling Gramm. Any
 * value outside Gram, Kg and Liter throws InvalidEnumArgumentException in either direction. For
 * example, the domain value 0 has no member, so converting it throws.
 */
using System.ComponentModel;
using Selratia.ColorHub.Abstractions.Enums;
using Selratia.ColorHub.Domain.CanAggregate;

namespace Selratia.ColorHub.Adapters;

public static class UnitEnumMapper
{
    public static UnitEnum DtoToUnitEnum(UnitDtoEnum dtoEnum)
    {
        switch (dtoEnum)
        {
            case UnitDtoEnum.Gramm: return UnitEnum.Gram;
            case UnitDtoEnum.Kg: return UnitEnum.Kg;
            case UnitDtoEnum.Liter: return UnitEnum.Liter;
            default:
                throw new InvalidEnumArgumentException();
        }
    }

    public static UnitDtoEnum UnitEnumToDto(UnitEnum unitEnum)
    {
        switch (unitEnum)
        {
            case UnitEnum.Gram: return UnitDtoEnum.Gramm;
            case UnitEnum.Kg: return UnitDtoEnum.Kg;
            case UnitEnum.Liter: return UnitDtoEnum.Liter;
            default:
                throw new InvalidEnumArgumentException();
        }
    }
}
