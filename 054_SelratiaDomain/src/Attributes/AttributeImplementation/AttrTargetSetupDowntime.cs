using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Domain.Attributes.AttributeImplementation;

/// <summary>
/// Extracts the setup downtime from the JobSequence it was started in and the one it passed in on target level.
/// </summary>
public class AttrTargetSetupDowntime : AggregateAttribute<TimeSpan?>, IJobMeasEvalAttr
{
    protected override void InitDependencies()
    {
    }

    public AttrTargetSetupDowntime()
    {
    }

    protected override TimeSpan? CalculateValue()
    {
        // A downtime exists only at target level, where the target measurement is the context's
        // own measurement. Any other level returns null.
        if (Context is not JobMeasEvalAttributeContext attrContext ||
            attrContext.TargetContext is null ||
            attrContext.TargetContext.Measurement.Oid != attrContext.Measurement.Oid)
        {
            return null; // we don't have a setup downtime on a target, job sequence or other levels
        }
        
        var attributeJobContexts = AttributeCollectionContext.GetAttributes<AttrJobContext>();
        var targetId = attrContext.Measurement.Id;

        // Without a job context there are no job sequences to scan.
        if (attributeJobContexts.Count <= 0)
        {
            return null; // we don't have a setup downtime object available
        }

        // there could be multiple job contexts - e.g. if the evaluation is done in two jobs - but we
        // take the info from the first job context
        var jobSequences = attributeJobContexts[0].Value.JobTarget.ColorQuality.JobSequences;

        if (jobSequences.Count == 0)
        {
            return null; // we don't have a downtime object available
        }

        // we could take the information from a previous job sequence, but for a measurement ID there's only one measurement evaluation
        // so it doesn't matter

        DateTime? firstStart = null;
        DateTime? lastStart = null;
        DateTime? firstSuccessfulStart = null;

        var wasPassed = false;
        // This collects every measurement of this target across all sequences, in sequence order.
        // The loop stops at the first measurement whose evaluations all passed.
        List<JobMeasurement>? jobMeasurements = jobSequences
            .SelectMany(j => j.Measurements.Where(m => m.Id == targetId)).ToList();

        foreach (var jobMeasurement in jobMeasurements)
        {
            if (firstStart is null)
            {
                firstStart = jobMeasurement.CreationDate;
            }

            lastStart = jobMeasurement.CreationDate;

            // All() is true for an empty evaluation list, so a measurement with no evaluations
            // counts as passed.
            wasPassed = jobMeasurement.JobMeasurementEvaluations.All(e => e.Passed == true);
            if (wasPassed)
            {
                firstSuccessfulStart = jobMeasurement.CreationDate;
                break;
            }
        }

        // we need at least two job sequences for this to work
        if (jobMeasurements.Count == 1)
        {
            // A single measurement gives zero downtime if it passed and null if it failed, since
            // no time span can be formed.
            return wasPassed ? TimeSpan.Zero : null;
        }

        // firstStart is still null only when no measurement matched the target id.
        if (firstStart is null)
        {
            return null;
        }

        // Example: first start 10:00 and first pass at 10:25 give 25 minutes. If nothing passed,
        // the span runs to the last start instead. A negative span caused by out-of-order dates
        // gives null.
        var downTime = wasPassed ? firstSuccessfulStart!.Value - firstStart : lastStart!.Value - firstStart;
        return downTime < TimeSpan.Zero ? null : downTime;
    }
}
