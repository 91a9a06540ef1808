/*
 * Binds AggregateLimitAttributeAverage to AttrDeltaSpotColorToneValue and adds the
 * IJobMeasEvalStatisticsAttr marker. It has no members of its own.
 */
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Prototypes;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeImplementation.Density;

public class AttrAverageDeltaSpotColorToneValue : AggregateLimitAttributeAverage<AttrDeltaSpotColorToneValue>,
	IJobMeasEvalStatisticsAttr
{
}
