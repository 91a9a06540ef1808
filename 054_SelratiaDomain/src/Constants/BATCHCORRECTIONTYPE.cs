/*
 * Batch correction types, numbered explicitly from 0 to 2.
 */
namespace Selratia.Domain.Constants
{
    public enum BatchCorrectionType
    {
        MinimalAdditionNoBinder = 0,

        MinimalAdditionWithBinder = 1,

        TargetTotalAmount = 2
    }
}
