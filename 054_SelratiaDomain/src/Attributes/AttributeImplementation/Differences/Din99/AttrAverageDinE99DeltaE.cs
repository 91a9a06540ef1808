/*
 * Averages AttrDinE99DeltaE values through the aggregate limit average base and adds no members.
 */
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Prototypes;
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeImplementation.Differences.Din99;

public class AttrAverageDinE99DeltaE : AggregateLimitAttributeAverage<AttrDinE99DeltaE>, IJobMeasEvalStatisticsAttr
{
}
