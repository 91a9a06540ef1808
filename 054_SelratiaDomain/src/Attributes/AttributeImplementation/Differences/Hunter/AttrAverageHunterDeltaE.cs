using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Prototypes;
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeImplementation.Differences.Hunter;

/// <summary>
/// Average of AttrHunterDeltaE.
/// </summary>
public class AttrAverageHunterDeltaE : AggregateLimitAttributeAverage<AttrHunterDeltaE>, IJobMeasEvalStatisticsAttr;
