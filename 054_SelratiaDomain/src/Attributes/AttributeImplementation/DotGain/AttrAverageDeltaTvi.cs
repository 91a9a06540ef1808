/*
 * Averages AttrDeltaTvi values over an aggregate through the generic limit-average base class,
 * with no logic of its own.
 */
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Prototypes;
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeImplementation.DotGain;

public class AttrAverageDeltaTvi : AggregateLimitAttributeAverage<AttrDeltaTvi>, IJobMeasEvalStatisticsAttr
{
}
