/*
 * Closes AggregateLimitAttributeAverage over AttrDeltaDensityAnsiE and tags it with
 * IJobMeasEvalStatisticsAttr. The empty body means all behaviour comes from the base.
 */
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Prototypes;
using Selratia.Domain.Attributes.AttributeImplementation.Parameters;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeImplementation.Density;

public class AttrAverageDeltaDensityAnsiE : AggregateLimitAttributeAverage<AttrDeltaDensityAnsiE>,
	IJobMeasEvalStatisticsAttr
{
}
