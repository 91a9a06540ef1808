/*
 * Records how a thickness was set: undefined, auto-calibrated or manually changed.
 */
namespace Selratia.Domain.Constants
{
    public enum ThicknessDefinitionStateEnum
    {
        Undefined,
        AutoCalibrated,
        ManuallyChanged
    }
}
