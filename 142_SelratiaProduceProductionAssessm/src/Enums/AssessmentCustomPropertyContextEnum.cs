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
    Request, // used by 025_SelratiaProduceProductionAssessm
    Result, // used by 025_SelratiaProduceProductionAssessm
    Standard, // used by 025_SelratiaProduceProductionAssessm
    SpecifySampleAssessment, // used by 053_SelratiaProduceProductionAssessm
}
