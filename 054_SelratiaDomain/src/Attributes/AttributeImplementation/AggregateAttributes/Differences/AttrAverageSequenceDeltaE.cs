/*
 * Averaging aggregate over AttrDeltaE that adds nothing to its generic base and carries the
 * IJobSequenceEvalAttr marker instead of IJobMeasEvalStatisticsAttr.
 */
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Prototypes;
using DomainDifferences = Selratia.Domain.Attributes.AttributeImplementation.Differences;

namespace Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Differences;

public class AttrAverageSequenceDeltaE : AggregateLimitAttributeAverage<DomainDifferences.AttrDeltaE>, IJobSequenceEvalAttr
{
}
