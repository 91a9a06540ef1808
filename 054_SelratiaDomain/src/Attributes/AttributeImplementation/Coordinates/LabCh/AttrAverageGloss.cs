/*
 * Averages AttrGloss values through the inherited aggregate behaviour and is marked as a
 * statistics attribute.
 */
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Prototypes;
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeImplementation.Coordinates.LabCh;

public class AttrAverageGloss : AggregateLimitAttributeAverage<AttrGloss>,IJobMeasEvalStatisticsAttr
{
}
