/*
 * Summing aggregate over AttrDeltaE inheriting everything from AggregateLimitAttributeSum and
 * carrying the IJobSequenceEvalAttr marker instead of IJobMeasEvalStatisticsAttr.
 */
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Prototypes;
using DomainDifferences = Selratia.Domain.Attributes.AttributeImplementation.Differences;

namespace Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Differences;

public class AttrSumSequenceDeltaE : AggregateLimitAttributeSum<DomainDifferences.AttrDeltaE>, IJobSequenceEvalAttr
{
}
