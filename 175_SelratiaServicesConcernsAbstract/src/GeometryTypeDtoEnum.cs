/*
 * Geometry types for DTOs, with Undefined as the zero default for unset values.
 */
namespace Selratia.Services.Concerns.Abstractions.DTOs;

public enum GeometryTypeDtoEnum
{
    Undefined,
    FortyFiveZero,
    D8Sci,
    D8Sce,
    D8SciSce,
    Transmittance,
    D4dIn,
    DefinitiveNoUv,
    D8dIn,
    D0175DegreeRing,
    NoneEpsilon,
    D110In,
}
