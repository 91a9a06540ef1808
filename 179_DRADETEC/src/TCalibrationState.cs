/*
 * Calibration result codes, where zero is unknown, so an unset value makes no claim about
 * tolerance.
 */
namespace DRADETEC
{
    [System.Runtime.InteropServices.Guid("40FA3BD5-A17D-4196-B72D-8CA15DF93271")]
    public enum TCalibrationState : int
    {
        csUnknown = 0,
        csWithinTolerance = 1,
        csOutsideTolerance = 2
    }
}
