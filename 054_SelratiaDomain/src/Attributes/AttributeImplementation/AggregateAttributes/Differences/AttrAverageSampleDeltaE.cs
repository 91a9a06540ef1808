/*
 * Sample-averaging aggregate over AttrDeltaE whose behavior all comes from
 * AggregateLimitAttributeAverageSample; its IJobMeasEvalStatisticsAttr marker is checked by
 * GetStatisticalLimitAttributes.
 */
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Prototypes;
using DomainDifferences = Selratia.Domain.Attributes.AttributeImplementation.Differences;

namespace Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Differences;

public class AttrAverageSampleDeltaE : AggregateLimitAttributeAverageSample<DomainDifferences.AttrDeltaE>, IJobMeasEvalStatisticsAttr
{
}
