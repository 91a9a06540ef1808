/*
 * Immutable amount paired with its unit, with a volumetric flag fixed once at construction.
 */
using Selratia.Compute.Abstractions.Enums;

namespace Selratia.Compute.Abstractions.Common;

public class AmountDto {
    public AmountDto(double amount, AmountUnitEnum amountUnit) {
        Amount = amount;
        AmountUnit = amountUnit;
        // Only liter, cubic meter and milliliter count as volumetric; every other unit yields
        // false.
        IsVolumetric = amountUnit is AmountUnitEnum.Liter or AmountUnitEnum.CubicMeter or AmountUnitEnum.Milliliter;
    }

    public bool IsVolumetric {
        get;
    }

    public double Amount {
        get;
    }

    public AmountUnitEnum AmountUnit {
        get;
    }
}
