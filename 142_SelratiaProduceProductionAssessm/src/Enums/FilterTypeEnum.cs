namespace Selratia.Produce.ProductionAssessment.Domain.Enums;

/// <summary>
/// Filter types that can be used for the production assessment.
/// </summary>
public enum FilterTypeEnum
{
    /// <summary>
    /// Undefined filter type.
    /// </summary>
    Undefined,
    /// <summary>
    /// M0 filter type.
    /// </summary>
    M0,
    /// <summary>
    /// M1 filter type.
    /// </summary>
    M1,
    /// <summary>
    /// M2 filter type.
    /// </summary>
    M2,
    /// <summary>
    /// M3 filter type. For internal calculations only.
    /// </summary>
    M3,
    /// <summary>
    /// Wildcard filter type.
    /// </summary>
    Wildcard,
    /// <summary>
    /// M2 filter type with 400 nm.
    /// </summary>
    M2_400,
    /// <summary>
    /// M2 filter type with 420 nm.
    /// </summary>
    M2_420,
    /// <summary>
    /// M2 filter type with 460 nm.
    /// </summary>
    M2_460,
    /// <summary>
    /// User defined illumination filter type.
    /// </summary>
    UserIllumination,
    Beam,
    Clear,
    FourHundredTwenty,
    FourHundredSixty,
    Xy6mm,
    None,
    Out,
    UV,
    Polarized,
}
