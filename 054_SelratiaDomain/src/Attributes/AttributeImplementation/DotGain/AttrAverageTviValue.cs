/*
 * Averages AttrTviValue results over an aggregate through the generic limit-average base class,
 * adding no code of its own.
 */
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Prototypes;
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeImplementation.DotGain;

public class AttrAverageTviValue : AggregateLimitAttributeAverage<AttrTviValue>, IJobMeasEvalStatisticsAttr
{
}
