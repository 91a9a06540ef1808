/*
 * Extends Standard with a lazily created list of dependent standards and keeps each dependent in
 * step with the master. Adding one sets its back reference, and marking the master deleted first
 * marks every dependent deleted. Regenerating identifiers renews the master's own first and then
 * each dependent's.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Domain.DbEntities.SampleAggregate;

public class MasterStandard : Standard
{
    private ManualTrackingCollection<DependentStandard> dependents;
    [ModelProperty(PropertyAlias = "De")]
    public virtual ManualTrackingCollection<DependentStandard> Dependents
    {
        get { return dependents ??= new ManualTrackingCollection<DependentStandard>(); }
    }

    /// <summary>
    /// The dependent is placed in the list and also linked back to this master, so both directions
    /// of the relation are set.
    /// </summary>
    public void AddDependent(DependentStandard newDependentStandard)
    {
        Dependents.Add(newDependentStandard);
        newDependentStandard.SetMasterSample(this);
    }

    public override void SetTrackingStateToDeleted()
    {
        SetDependentTrackingStateToDeleted();
        base.SetTrackingStateToDeleted();
    }

    public void SetDependentTrackingStateToDeleted()
    {
        foreach (var dependentStandard in Dependents)
        {
            dependentStandard.SetTrackingStateToDeleted();
        }
    }

    public override void CreateNewGuids(bool setTrackingStateAdded)
    {
        base.CreateNewGuids(setTrackingStateAdded);
        foreach (var dependantStandard in Dependents)
        {
            dependantStandard.CreateNewGuids(setTrackingStateAdded);
        }
    }
}
