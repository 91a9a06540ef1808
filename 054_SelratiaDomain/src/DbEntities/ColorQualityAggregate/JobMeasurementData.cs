/*
 * Holds the stored record for one job measurement's data: a back-reference to its owning
 * JobMeasurement, the serialized blob string, and the deserialized AbstractJobMeasurementData
 * object, each tagged with a property alias. It also provides the deletion hook and a helper that
 * ties the record's Oid to a parent id.
 */
using System;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;


namespace Selratia.Domain.DbEntities.ColorQualityAggregate;

public class JobMeasurementData : ModelBase, IDeletable
{
    private JobMeasurement jobMeasurement;
    private string jobMeasurementDataBlob;
    private AbstractJobMeasurementData data;

    [ReverseNavigationProperty(PropertyAlias = "RaMe")]
    public JobMeasurement JobMeasurement
    {
        get => this.jobMeasurement;
        set => SetValue(ref this.jobMeasurement, value);
    }

    [BlobbedEntity(PropertyAlias = "RaMeBl")]
    public string JobMeasurementDataBlob
    {
        get => this.jobMeasurementDataBlob;
        // Unlike the other two properties, the blob is assigned through SetValuePersistent.
        set => SetValuePersistent(ref this.jobMeasurementDataBlob, value);
    }

    [DeblobbedEntity(PropertyAlias = "JoMeDa")]
    public AbstractJobMeasurementData Data
    {
        get => this.data;
        set => SetValue(ref this.data, value);
    }

    public void SetTrackingStateToDeleted()
    {
        this.TrackingState = TrackingState.Deleted;
    }

    /// <summary>
    /// The Oid is copied from the parent rather than newly generated, so this record shares its
    /// parent's id; when setTrackingStateAdded is false the tracking state is left as it was.
    /// </summary>
    public void CreateNewGuids(Guid parentOid, bool setTrackingStateAdded)
    {
        Oid = parentOid;
        if (setTrackingStateAdded)
        {
            TrackingState = TrackingState.Added;
        }
    }
}
