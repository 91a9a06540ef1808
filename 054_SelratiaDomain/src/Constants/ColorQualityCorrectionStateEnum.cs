/*
 * Correction states, with Undefined as the zero default.
 */
namespace Selratia.Domain.Constants
{
    public enum ColorQualityCorrectionStateEnum
    {
        Undefined,
        Auto,
        EditPrediction,
        EditPhysical
    }
}
