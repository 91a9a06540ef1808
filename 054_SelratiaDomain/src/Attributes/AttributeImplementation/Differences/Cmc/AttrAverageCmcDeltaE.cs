/*
 * Averages AttrCmcDeltaE values through the generic aggregate limit average base and adds no logic
 * of its own.
 */
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Prototypes;
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeImplementation.Differences.Cmc;

public class AttrAverageCmcDeltaE : AggregateLimitAttributeAverage<AttrCmcDeltaE>, IJobMeasEvalStatisticsAttr
{
}
