/*
 * Declares a statistics attribute whose behaviour comes entirely from the generic
 * aggregate-average limit base, aggregating AttrDeltaE94DeltaE.
 */
using System.Diagnostics.CodeAnalysis;
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Prototypes;
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeImplementation.Differences.Cie94
{
    [SuppressMessage("ReSharper", "UnusedType.Global")]
    public class AttrAverageDeltaE94DeltaE : AggregateLimitAttributeAverage<AttrDeltaE94DeltaE>, IJobMeasEvalStatisticsAttr
    {

    }
}
