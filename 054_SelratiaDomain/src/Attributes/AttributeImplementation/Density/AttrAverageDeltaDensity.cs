/*
 * Closes the generic AggregateLimitAttributeAverage base over AttrDeltaDensity and tags it with
 * IJobMeasEvalStatisticsAttr. The body is empty, so all behaviour is inherited.
 */
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Prototypes;
using Selratia.Domain.Attributes.AttributeImplementation.Parameters;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeImplementation.Density;

public class AttrAverageDeltaDensity : AggregateLimitAttributeAverage<AttrDeltaDensity>,
	IJobMeasEvalStatisticsAttr
{
}
