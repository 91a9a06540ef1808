/*
 * Averaging aggregate over AttrDeltaE with no members of its own; the IJobMeasEvalStatisticsAttr
 * marker is what AttrAllStatisticalLimitsPassed.GetStatisticalLimitAttributes tests for when
 * collecting statistical limits.
 */
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Prototypes;
using DomainDifferences = Selratia.Domain.Attributes.AttributeImplementation.Differences;

namespace Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Differences;

public class AttrAverageMeasurementDeltaE : AggregateLimitAttributeAverage<DomainDifferences.AttrDeltaE>, IJobMeasEvalStatisticsAttr
{
}
