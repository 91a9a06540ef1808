/*
 * Averages AttrChromaIndex through the shared aggregate-average limit attribute.
 */
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Prototypes;
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeImplementation.CustomerSpecific;

public class AttrAverageChromaIndex : AggregateLimitAttributeAverage<AttrChromaIndex>, IJobMeasEvalStatisticsAttr;
