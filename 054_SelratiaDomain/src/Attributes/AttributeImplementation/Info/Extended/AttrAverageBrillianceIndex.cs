/*
 * Averages AttrBrillianceIndex values across an aggregate through the generic limit-average base
 * class, with no logic of its own.
 */
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Prototypes;
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeImplementation.Info.Extended;

public class AttrAverageBrillianceIndex : AggregateLimitAttributeAverage<AttrBrillianceIndex>,
    IJobMeasEvalStatisticsAttr
{
}
