namespace Selvera.Evaluation.Domain.Models.ImportedColorAggregate.Enumerations;
/// <summary>
/// The member order matches CommonGeometryEnum, so the numbers agree between the two.
/// GeometryTypeEnum orders the same names differently, so convert to it by name.
/// </summary>
public enum CxfGeometryTypeEnum
{
    Wildcard,           // Corresponds to QTX 'Regular'. The generic geometry type.
    D8Sci,              // Specular included, standard 'white light', so with a corresponding incident white light condition.
    D8Sce,              // Specular excluded, standard 'white light', so with a corresponding incident white light condition.
    D8,                 // Simplified definition that can be used when specular is not relevant
    D8SciSce,           // Specular included and specular excluded
    FortyFiveZero,      // 45° incidence angle, 0° viewing angle.
    ZeroZero,           // 0° incidence angle, 0° viewing angle.
    DZero,              // Diffuse0 and incidence angle and viewing angle 0°.
    Ma3Circular,        // 3-angle multi-axis types with spot and ring (circular) field-of-view.
    Ma4Circular,        // 4-angle multi-axis types with spot and ring (circular) field-of-view.
    Ma5Planar,          // 5-angle multi-axis types with spot and ring (planar) field-of-view. In QTX the 5-angle spot type has three possible viewing angles on the spot (15°, 25° or 45°).
    Ma6Planar,          // 6-angle multi-axis types with spot and ring (planar) field-of-view.
    Transmission        // Transmission measurement geometry for instruments designed for transparent materials.
}
