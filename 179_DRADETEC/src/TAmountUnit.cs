/*
 * Unit an amount is given in, liters or kilograms, as COM-visible int codes.
 */
namespace DRADETEC
{
    [System.Runtime.InteropServices.Guid("474FF873-A064-4334-A1D8-32495C64D07F")]
    public enum TAmountUnit : int
    {
        unitLiter = 0,
        unitKilogram = 1
    }
}
