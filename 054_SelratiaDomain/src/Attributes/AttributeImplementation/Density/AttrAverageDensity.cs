/*
 * Binds AggregateLimitAttributeAverage to AttrDensity with the IJobMeasEvalStatisticsAttr marker.
 * It adds no members.
 */
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Prototypes;
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeImplementation.Density;

public class AttrAverageDensity : AggregateLimitAttributeAverage<AttrDensity>, IJobMeasEvalStatisticsAttr
{
}
