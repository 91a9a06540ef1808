/*
 * Lists measurement geometry types, with Wildcard as the default zero value.
 */
namespace Selvera.Evaluation.Domain.Models.Enumerations;
public enum GeometryTypeEnum
{
    Wildcard,
    FortyFiveZero,
    D8Sci,
    D8Sce,
    D8SciSce,
    Transmission,
    D8,
    ZeroZero,
    DZero,
    Ma3Circular,
    Ma4Circular,
    Ma5Planar,
    Ma6Planar,
}
