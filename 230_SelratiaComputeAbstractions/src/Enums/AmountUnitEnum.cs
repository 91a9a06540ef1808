/*
 * Units for an amount, by mass or by volume. Kilogram is 0 and therefore the default.
 */
namespace Selratia.Compute.Abstractions.Enums;

public enum AmountUnitEnum
{
    Kilogram,
    Gram,
    Liter,
    Milliliter,
    CubicMeter,
}
