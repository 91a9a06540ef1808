using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Prototypes;
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeImplementation.Differences.E2000;

/// <summary>
/// Average of AttrDeltaE2000DeltaE.
/// </summary>
public class AttrAverageDeltaE2000DeltaE : AggregateLimitAttributeAverage<AttrDeltaE2000DeltaE>,
	IJobMeasEvalStatisticsAttr;
