/*
 * Wraps one metadata object for a job measurement. MetaData holds the parsed
 * AbstractJobMeasurementMetaData, JobMeasurementMetaDataBlob holds its serialized string form, and
 * JobMeasurement links back to the owning measurement. Only the blob setter goes through
 * SetValuePersistent; the other two setters use SetValue.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate;

public class JobMeasurementMetaData : ModelBase, IDeletable
{
    private JobMeasurement jobMeasurement;
    [ReverseNavigationProperty(PropertyAlias = "RaMe")]
    public JobMeasurement JobMeasurement
    {
        get { return jobMeasurement; }
        set { SetValue(ref jobMeasurement, value, nameof(JobMeasurement)); }
    }

    private AbstractJobMeasurementMetaData metaData;
    [DeblobbedEntity(PropertyAlias = "MeDa")]
    public AbstractJobMeasurementMetaData MetaData
    {
        get { return metaData; }
        set { SetValue(ref metaData, value, nameof(MetaData)); }
    }

    private string jobMeasurementMetaDataBlob;
    [BlobbedEntity(PropertyAlias = "QcInIn")]
    public string JobMeasurementMetaDataBlob
    {
        get { return jobMeasurementMetaDataBlob; }
        set { SetValuePersistent(ref jobMeasurementMetaDataBlob, value, nameof(JobMeasurementMetaDataBlob)); }
    }

    public void SetTrackingStateToDeleted()
    {
        TrackingState = TrackingState.Deleted;
    }

    public void CreateNewGuids(Guid parentOid, bool setTrackingStateAdded)
    {
        // The entity takes the parent's Oid rather than creating its own, so it is keyed
        // one-to-one with its parent. TrackingState stays as it was unless setTrackingStateAdded
        // is true.
        Oid = parentOid;
        if (setTrackingStateAdded)
        {
            TrackingState = TrackingState.Added;
        }
    }
}
