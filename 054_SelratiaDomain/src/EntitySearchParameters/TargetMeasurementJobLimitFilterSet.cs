/*
 * Holds job measurement evaluation oids on top of FolderPkFilterSet, whose constructors take no
 * key, one key or many.
 */
namespace Selratia.Domain.EntitySearchParameters;

using System.Collections.Generic;
using Constants;
using Abstractions;

public class TargetMeasurementJobLimitFilterSet : FolderPkFilterSet
{
    private HashSet<Guid>? jobMeasurementEvaluationOids;

    public TargetMeasurementJobLimitFilterSet()
    {
    }

    public TargetMeasurementJobLimitFilterSet(Guid oid) : base(oid)
    {
    }

    public TargetMeasurementJobLimitFilterSet(IEnumerable<Guid> oids) : base(oids)
    {
    }

    [ModelProperty(PropertyAlias = "MeEvOi")]
    public HashSet<Guid>? JobMeasurementEvaluationOids
    {
        get => jobMeasurementEvaluationOids;
        set => jobMeasurementEvaluationOids = value;
    }

    public void AddJobMeasurementEvaluationOids(Guid oid)
    {
        // Wraps the oid in a one-element array, so the set is created only in the enumerable
        // overload.
        AddJobMeasurementEvaluationOids(new[] { oid });
    }

    public void AddJobMeasurementEvaluationOids(IEnumerable<Guid> oids)
    {
        // The set is created before UnionWith runs, so a null argument throws but still leaves an
        // empty set.
        jobMeasurementEvaluationOids ??= [];

        // UnionWith skips oids already present.
        jobMeasurementEvaluationOids.UnionWith(oids);
    }
}
