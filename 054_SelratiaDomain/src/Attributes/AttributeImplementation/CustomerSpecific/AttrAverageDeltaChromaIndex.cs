/*
 * Averages AttrDeltaChromaIndex through the shared aggregate-average limit attribute and adds no
 * members.
 */
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Prototypes;
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeImplementation.CustomerSpecific;

public class AttrAverageDeltaChromaIndex : AggregateLimitAttributeAverage<AttrDeltaChromaIndex>, IJobMeasEvalStatisticsAttr {
    
}
