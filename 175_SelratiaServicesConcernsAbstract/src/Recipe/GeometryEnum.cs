/*
 * Recipe geometries; with no Undefined member, an unset value defaults to FortyfiveZero.
 */
namespace Selratia.Services.Concerns.Abstractions.DTOs.Recipe;

public enum GeometryEnum
{
    FortyfiveZero,
    D8Sci,
    D8Sce,
    Ma3Circular,
    Ma4Circular,
    Ma5,
    Ma6,
    Transmittance
}
