using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Prototypes;
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeImplementation.Differences.FMC2;

/// <summary>
/// Average of AttrFmc2DeltaE.
/// </summary>
public class AttrAverageFmc2DeltaE : AggregateLimitAttributeAverage<AttrFmc2DeltaE>, IJobMeasEvalStatisticsAttr;
