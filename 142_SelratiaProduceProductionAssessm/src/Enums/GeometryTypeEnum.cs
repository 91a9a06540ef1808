namespace Selratia.Produce.ProductionAssessment.Domain.Enums;

/// <summary>
/// Represents the geometry type of the measurement instrument.
/// </summary>
public enum GeometryTypeEnum
{
    /// <summary>
    /// Undefined geometry type.
    /// </summary>
    Undefined,
    /// <summary>
    /// 45/0 geometry type.
    /// </summary>
    FortyfiveZero,
    /// <summary>
    /// d/8°: diffuse illumination; SCI = specular component included
    /// </summary>
    D8Sci,
    /// <summary>
    /// d/8°: diffuse illumination; SCE = specular component excluded
    /// </summary>
    D8Sce,
    /// <summary>
    /// d/8°: diffuse illumination; The corrected difference between D8SCI and D8SCE.
    /// </summary>
    D8SciSce,
    /// <summary>
    /// Transmittance geometry type.
    /// </summary>
    Transmittance,
    GeometricResponse,
    WildCard,
    D4dIn,
    DefinitiveNoUv,
    D8dIn,
    D0175DegreeRing,
    NoneEpsilon,
    D110In,
}
