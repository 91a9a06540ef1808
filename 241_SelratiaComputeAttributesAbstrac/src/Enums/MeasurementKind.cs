/*
 * Names the spectrum layouts that MeasurementDto builds, one for each factory.
 */
namespace Selratia.Compute.Attributes.Abstractions.Enums
{
    public enum MeasurementKind
    {
        SingleOverWhite,

        SingleOverWhiteAndOverBlack,

        SciSceOverWhite,

        SciSceOverWhiteAndOverBlack
    }
}
