/*
 * Persisted model entity for a named color standard linked to a job measurement. Its scalar
 * properties are stored through SetValuePersistent, while the job measurement link uses SetValue.
 * The tracking methods mark the entity deleted or give it a new identity, optionally flagged as
 * added.
 */
using System;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Framework.SequentialGuids;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate;

public class ColorStandard : ModelBase, IDeletable, ICloneableDetailEntity
{
    private string name = string.Empty;
    /// <summary>
    /// Both timestamps default to the UTC time of construction; nothing here updates
    /// ModificationDate when other properties change.
    /// </summary>
    private DateTime creationDate = DateTime.UtcNow;
    private DateTime modificationDate = DateTime.UtcNow;
    private Guid? originalStandardOid;
    private JobMeasurement jobMeasurement;

    [ModelProperty(PropertyAlias = "Na")]
    public string Name
    {
        get => name;
        set => SetValuePersistent(ref name, value);
    }

    [ModelProperty(PropertyAlias = "CrDa")]
    public DateTime CreationDate
    {
        get => creationDate;
        set => SetValuePersistent(ref creationDate, value);
    }

    [ModelProperty(PropertyAlias = "MoDa")]
    public DateTime ModificationDate
    {
        get => modificationDate;
        set => SetValuePersistent(ref modificationDate, value);
    }

    [ModelProperty(PropertyAlias = "OrSt")]
    public Guid? OriginalStandardOid
    {
        get => originalStandardOid;
        set => SetValuePersistent(ref originalStandardOid, value);
    }

    [ReverseNavigationProperty(PropertyAlias = "RaMe")]
    public JobMeasurement JobMeasurement
    {
        get => jobMeasurement;
        set => SetValue(ref jobMeasurement, value);
    }

    public void UncoupleItemsForExport()
    {
        // Holds no links to records outside the job, so there is nothing to uncouple.
    }

    public void SetTrackingStateToDeleted()
    {
        TrackingState = TrackingState.Deleted;
    }

    /// <summary>
    /// Despite the parameter name, the supplied Guid becomes this entity's own Oid; there are no
    /// child entities to re-key.
    /// </summary>
    public void CreateNewGuids(Guid parentOid, bool setTrackingStateAdded)
    {
        Oid = parentOid;
        if (setTrackingStateAdded) TrackingState = TrackingState.Added;
    }

    public void CreateNewGuids(bool setTrackingStateAdded)
    {
        // Gets a fresh identity from SequentialGuidCreator, for callers with no parent Oid to
        // pass.
        CreateNewGuids(SequentialGuidCreator.NewGuid(), setTrackingStateAdded);
    }
}
