/*
 * Measures job setup downtime across the collection's job item statuses: from the first status's
 * creation to the first one marked passed, or to the last status when none passed.
 */
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes;
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeImplementation;

/// <summary>
/// time between job start and first recipe tested
/// </summary>
public class AttrJobSetupDowntime : AggregateAttribute<TimeSpan?>, IJobEvalAttr
{
    /// <summary>
    /// Initialisiert Dependencies
    /// </summary>
    protected override void InitDependencies()
    {
    }

    protected override TimeSpan? CalculateValue()
    {
        IList<AttrJobItemStatus> jobItemStatusAttributes = AttributeCollectionContext.GetAttributes<AttrJobItemStatus>();

        // An empty collection yields null, which is different from a zero downtime.
        if (jobItemStatusAttributes.Count > 0)
        {
            // The creation date of the first status in the list serves as the job start.
            DateTime jobStartTime = jobItemStatusAttributes[0].Value.CreationDate;
            DateTime? firstTestedSeqTime = null;

            foreach (AttrJobItemStatus attr in jobItemStatusAttributes)
            {
                // Only Passed equal to true counts; false and null are both skipped.
                if (attr.Value.Passed is true)
                {
                    firstTestedSeqTime = attr.Value.CreationDate;
                    break;
                }
            }

            // Example: start 10:00 and first pass 10:25 give 25 minutes; with no pass and a last
            // status at 10:40, it gives 40 minutes.
            TimeSpan? downtime = firstTestedSeqTime is not null
                                     ? firstTestedSeqTime - jobStartTime
                                     : jobItemStatusAttributes[^1].Value.CreationDate - jobStartTime;

            // A zero or negative span, such as a pass dated before the start, is reported as zero.
            if (downtime.Value > TimeSpan.Zero)
            {
                return downtime;
            }

            return TimeSpan.Zero;
        }

        return null;
    }
}
