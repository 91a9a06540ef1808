namespace Selratia.Produce.ProductionAssessment.Domain.Enums;

/// <summary>
/// Spectrum evaluation type.
/// </summary>
public enum SpectrumEvaluationTypeEnum
{
    /// <summary>
    /// Calculate the spectrum with d/8° SCI values.
    /// </summary>
    Default = 0,
    /// <summary>
    /// Calculate the spectrum for all limits with d/8° SCI values.
    /// </summary>
    D8Sci = 1,
    /// <summary>
    /// Calculate the spectrum for all limits with d/8° SCE values.
    /// </summary>
    D8Sce = 2,
    Gloss,
    NoGeometry,
    SpectralOnly,
    SpecificValue,
    Error,
}
