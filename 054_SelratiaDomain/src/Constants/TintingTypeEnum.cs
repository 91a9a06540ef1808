/*
 * Distinguishes prefilled, dispensed and total tinting, in declaration order.
 */
namespace Selratia.Domain.Constants
{
    public enum TintingTypeEnum
    {
        Prefilled,
        Dispense,
        Total
    }
}
