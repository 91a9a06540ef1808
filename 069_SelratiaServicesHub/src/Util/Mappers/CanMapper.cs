/*
 * Converts a stored can record into the hub's can DTO. Missing amounts become zero, one component
 * is built from the binder id, and the unit is litres or kilograms depending on the formulation
 * type.
 */
using Selratia.Domain.DbEntities.TintingAggregate;
using Selratia.ColorHub.Abstractions.Enums;
using Selratia.Services.Hub.Util.Abstractions.FromColibriDtos;

namespace Selratia.Services.Hub.Util.Mappers;

public static class CanMapper
{
    public static ColibriCanDto Map(CanData can)
    {
        var minimumAmount = can.MinimumAmount ?? 0;
        var prefilledAmount = can.PrefilledAmount ?? 0;
        var totalAmount = can.TotalAmount ?? 0;
        var limitation = can.MinimumAmount ?? 0;
        List<ColibriCanComponentDto> canComponents = [];
        // The binder id fills both ids of this single component, with a quantity of 1. A null
        // binder id gives Guid.Empty for both.
        canComponents.Add(new ColibriCanComponentDto(can.BinderOid ?? Guid.Empty, can.BinderOid ?? Guid.Empty, 1));

        var unit = SelratiaUnitEnumMapper.Map(can.FormulationType);
        return new ColibriCanDto(can.Name, can.Oid, minimumAmount, prefilledAmount, totalAmount, limitation, unit,
            canComponents);
    }
}
