/*
 * Splits requested property type ids into job, target and sample sets, with Job taking precedence
 * over Target and Target over Sample.
 */
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;

namespace Selratia.Produce.ProductionAssessment.Client.Services;

/// <summary>
/// Routes requested custom-property type ids to Job vs Target vs Sample aggregates
/// using the persisted JobType / TargetType / SampleType id sets.
/// </summary>
internal sealed record RequestedPropertyTypeIdBuckets(
    HashSet<string> Job,
    HashSet<string> Target,
    HashSet<string> Sample)
{
    public static RequestedPropertyTypeIdBuckets Assign(
        IEnumerable<string> persistedJobTypeIds,
        IEnumerable<string> persistedTargetTypeIds,
        IEnumerable<string> persistedSampleTypeIds,
        IReadOnlyCollection<IAssessmentCustomProperty> requestedProperties)
    {
        // Collapses the requested properties to their distinct type ids before delegating to the
        // set-based overload.
        var requested = requestedProperties.Select(p => p.PropertyTypeId).ToHashSet();
        return Assign(persistedJobTypeIds, persistedTargetTypeIds, persistedSampleTypeIds, requested);
    }

    public static RequestedPropertyTypeIdBuckets Assign(
        IEnumerable<string> persistedJobTypeIds,
        IEnumerable<string> persistedTargetTypeIds,
        IEnumerable<string> persistedSampleTypeIds,
        HashSet<string> requested)
    {
        var job = persistedJobTypeIds.Where(requested.Contains).ToHashSet();
        // An id persisted for both job and target goes only into Job. For example, requested {a,
        // b} with job {a} and target {a, b} gives Job {a} and Target {b}. Requested ids found in
        // none of the persisted sets are dropped.
        var target = persistedTargetTypeIds.Where(id => requested.Contains(id) && !job.Contains(id)).ToHashSet();
        var sample = persistedSampleTypeIds.Where(id =>
            requested.Contains(id) && !job.Contains(id) && !target.Contains(id)).ToHashSet();
        return new RequestedPropertyTypeIdBuckets(job, target, sample);
    }
}
