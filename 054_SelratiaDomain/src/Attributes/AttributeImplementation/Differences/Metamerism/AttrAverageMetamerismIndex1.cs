/*
 * Declares the statistics attribute that averages AttrMetamerismIndex1 values through the
 * AggregateLimitAttributeAverage base, adding no members.
 */
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Prototypes;
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeImplementation.Differences.Metamerism;

public class AttrAverageMetamerismIndex1 : AggregateLimitAttributeAverage<AttrMetamerismIndex1>,
                                           IJobMeasEvalStatisticsAttr
{
}
