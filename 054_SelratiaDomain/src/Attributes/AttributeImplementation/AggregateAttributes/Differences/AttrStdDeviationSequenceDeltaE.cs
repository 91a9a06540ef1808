/*
 * Standard deviation aggregate over AttrDeltaE, all behavior from
 * AggregateLimitAttributeStdDeviation, tagged IJobSequenceEvalAttr rather than the
 * measurement-statistics marker.
 */
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Prototypes;
using DomainDifferences = Selratia.Domain.Attributes.AttributeImplementation.Differences;

namespace Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Differences;

public class AttrStdDeviationSequenceDeltaE : AggregateLimitAttributeStdDeviation<DomainDifferences.AttrDeltaE>, IJobSequenceEvalAttr
{
}
