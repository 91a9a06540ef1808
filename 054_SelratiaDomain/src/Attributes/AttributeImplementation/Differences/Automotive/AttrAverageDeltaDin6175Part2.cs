/*
 * Declares a statistics attribute whose behaviour comes entirely from the generic
 * aggregate-average limit base, with AttrDeltaDin6175Part2 as the type it aggregates.
 */
using System.Diagnostics.CodeAnalysis;
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Prototypes;
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeImplementation.Differences.Automotive
{
    [SuppressMessage("ReSharper", "UnusedType.Global")]
    public class AttrAverageDeltaDin6175Part2 : AggregateLimitAttributeAverage<AttrDeltaDin6175Part2>, IJobMeasEvalStatisticsAttr
    {
    }
}
