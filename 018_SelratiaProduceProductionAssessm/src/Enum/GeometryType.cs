/*
 * Instrument measurement geometries; Undefined is 0, the value of an unset field.
 */
namespace Selratia.Produce.ProductionAssessment.Abstractions.Enum;

public enum GeometryType
{
    Undefined = 0,
    FortyfiveZero = 1,
    D8Sci = 2,
    D8Sce = 3,
    D8SciSce = 4,
    Transmittance = 5
}
