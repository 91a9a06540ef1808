/*
 * Measurement geometries with explicit numbers, where -1 marks NotDefined. Values 3 to 6 are
 * marked Obsolete, so referencing them produces a build warning. They keep their numbers so that
 * stored values still map to the same members, and the supported multi-angle members use 9 to 12.
 */
namespace Selratia.ColorHub.Domain.ColorAggregate;

public enum MeasurementGeometryEnum
{
    NotDefined = -1,
    FortyfiveZero = 0,
    D8Sci = 1,
    D8Sce = 2,
    [Obsolete(
        "This enum value is obsolete as we do not support it in the hub. Note that if it is used, the default sequence is 1.")]
    Ma3CircularObsolete = 3,
    [Obsolete(
        "This enum value is obsolete as we do not support it in the hub. Note that if it is used, the default sequence is 1.")]
    Ma4CircularObsolete = 4,
    [Obsolete(
        "This enum value is obsolete as we do not support it in the hub. Note that if it is used, the default sequence is 1.")]
    Ma5Obsolete = 5,
    [Obsolete(
        "This enum value is obsolete as we do not support it in the hub. Note that if it is used, the default sequence is 1.")]
    Ma6Obsolete = 6,
    Transmittance = 7,
    D8SciSce = 8,
    MultiAngle3Circular = 9,
    MultiAngle4Circular = 10,
    MultiAngle5 = 11,
    MultiAngle6 = 12
}
