/*
 * Lists common geometry types; the member order differs from GeometryTypeEnum, so integer values
 * don't line up.
 */
namespace Selvera.Evaluation.Domain.Models.ImportedColorAggregate.Enumerations;
public enum CommonGeometryEnum
{
    Wildcard,
    D8Sci,
    D8Sce,
    D8,
    D8SciSce,
    FortyFiveZero,
    ZeroZero,
    DZero,
    Ma3Circular,
    Ma4Circular,
    Ma5Planar,
    Ma6Planar,
    Transmission
}
