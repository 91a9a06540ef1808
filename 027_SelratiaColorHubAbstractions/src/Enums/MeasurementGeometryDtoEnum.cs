/*
 * Measurement geometries, numbered 0 through 9.
 */
namespace Selratia.ColorHub.Abstractions.Enums;

public enum MeasurementGeometryDtoEnum
{
    FortyfiveZero = 0,
    D8Sci = 1,
    D8Sce = 2,
    Ma3Circular = 3,
    Ma4Circular = 4,
    Ma5 = 5,
    Ma6 = 6,
    Transmittance = 7,
    D8SciSce = 8,
    /// <summary>
    /// Implicit value 9.
    /// </summary>
    DRflTwoTimes,
}
