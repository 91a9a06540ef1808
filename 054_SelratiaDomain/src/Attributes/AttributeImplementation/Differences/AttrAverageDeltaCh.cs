/*
 * Binds AttrDeltaCh to the AggregateLimitAttributeAverage base and tags it
 * IJobMeasEvalStatisticsAttr; it declares no members.
 */
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Prototypes;
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeImplementation.Differences;

public class AttrAverageDeltaCh : AggregateLimitAttributeAverage<AttrDeltaCh>, IJobMeasEvalStatisticsAttr
{
}
