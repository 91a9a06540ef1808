namespace Selratia.Domain.Attributes.Levels;

/// <summary>
/// Level marker: the attribute is a statistic over the measurement evaluations (LimitLevelTypeEnum.MeasurementEvaluationStatistics). AttributeType reads the attribute's level from which
/// one of these marker interfaces its implementation carries (exactly one).
/// </summary>
public interface IJobMeasEvalStatisticsAttr
{
}
