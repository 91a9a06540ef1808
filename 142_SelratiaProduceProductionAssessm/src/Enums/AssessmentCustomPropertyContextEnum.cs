namespace Selratia.Produce.ProductionAssessment.Domain.Enums;

/// <summary>
/// Default values of ProductionAssessment.CustomProperty.context.
/// </summary>
public enum AssessmentCustomPropertyContextEnum
{
    /// <summary>
    /// Job detail
    /// </summary>
    Job,
    /// <summary>
    /// JobDetailTarget
    /// </summary>
    Target,
    /// <summary>
    /// Sample condition
    /// </summary>
    Sample,
    Request,
    Result,
    Standard,
    SpecifySampleAssessment,
}
