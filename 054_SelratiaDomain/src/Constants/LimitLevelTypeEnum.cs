namespace Selratia.Domain.Constants;

/// <summary>
/// Describes on which level the limit should be applied - Sequence, Job or JobMeasurement
/// </summary>
public enum LimitLevelTypeEnum
{
    /// <summary>
    /// Undefined is -1, so the default 0 is JobMeasurementEvaluation.
    /// </summary>
    Undefined = -1,
    JobMeasurementEvaluation = 0,
    SequenceEvaluation = 1,
    Sequence = 2,
    JobEvaluation = 3,
    MeasurementEvaluationStatistics = 4,
    ///<see cref="JobMeasurementDefinition"/> definition to limit result measurement. For example Pass/Fail results.
    Job = 5,
    CATEGORY_LIMIT_CQ, CONDITION_LIMIT_CQ, ENTITY_LIMIT, TARGET_LIMIT_CQ,
}
