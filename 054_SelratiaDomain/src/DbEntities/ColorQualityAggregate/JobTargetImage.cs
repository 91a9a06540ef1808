using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Framework.Collections;
using Selratia.Framework.SequentialGuids;
namespace Selratia.Domain.DbEntities.ColorQualityAggregate;

/// <summary>
/// 	JobTargetImage
/// </summary>
[Serializable]
public class JobTargetImage : ModelBase, ICloneableDetailEntity, IDeletable
{
	#region field(s)

	private JobTarget jobTarget;
	private Guid jobTargetOid;
	/// <summary>
	/// The live collection behind PointsBlob; the two are kept as separate fields and only the blob
	/// goes through SetValuePersistent.
	/// </summary>
	private ImprovedObservableCollection<JobTargetImageMeasurementPoint>? points;
	private string? pointsBlob;
	private JobTargetImageData? imageData;
	private string? imageDataBlob;
	#endregion field(s)


	#region relation(s)

	/// <summary>
	///     the JobTarget this image belongs to; one JobTarget may hold several images
	/// </summary>
	[ReverseNavigationProperty(PropertyAlias = "JoTa")]
	public JobTarget JobTarget
	{
		get
		{
			return jobTarget;
		}
		set
		{
			SetValuePersistent(ref jobTarget, value, nameof(JobTarget));
		}
	}

	/// <summary>
	///     the Oid of the JobTarget of this image
	/// </summary>
	public Guid JobTargetOid
	{
		get
		{
			return jobTargetOid;
		}
		set
		{
			SetValuePersistent(ref jobTargetOid, value, nameof(JobTargetOid));
		}
	}

	/// <summary>
	/// All point configurations for measurement locations on the JobTargetImage.
	/// </summary>
	[DeblobbedEntity(PropertyAlias = "Po")]
	public ImprovedObservableCollection<JobTargetImageMeasurementPoint> Points
	{
		// Created lazily on first read, so Points is never null even when nothing was deblobbed
		// from PointsBlob.
		get { return points ?? (points = new ImprovedObservableCollection<JobTargetImageMeasurementPoint>()); }
	}

	/// <summary>
	/// Points blob
	/// </summary>
	[BlobbedEntity(PropertyAlias = "PoBl")]
	public string? PointsBlob
	{
		get
		{
			return pointsBlob;
		}
		set
		{
			SetValuePersistent(ref pointsBlob, value, nameof(PointsBlob));
		}
	}

	/// <summary>
	///     the image of this JobTargetImage if any
	/// </summary>
	[DeblobbedEntity(PropertyAlias = "ImDa")]
	public JobTargetImageData? ImageData
	{
		get
		{
			return imageData;
		}
		set
		{
			SetValuePersistent(ref imageData, value, nameof(ImageData));
		}
	}

	/// <summary>
	/// ImageData blob
	/// </summary>
	[BlobbedEntity(PropertyAlias = "ImDaBl")]
	public string? ImageDataBlob
	{
		get
		{
			return imageDataBlob;
		}
		set
		{
			SetValuePersistent(ref imageDataBlob, value, nameof(ImageDataBlob));
		}
	}
	#endregion relation(s)


	#region methods

	/// <summary>
	///     set all trackingStates to Deleted, so that this model can be deleted from database
	/// </summary>
    public void UncoupleItemsForExport()
    {
        // Holds no links to records outside the job, so there is nothing to uncouple.
    }

    public void SetTrackingStateToDeleted()
	{
		// Only this model is marked; the points and image data live inside the blobs and are
		// deleted with it.
		TrackingState = TrackingState.Deleted;
	}

	/// <summary>
	///     creates new Ids for this model and all children
	/// </summary>
	/// <param name="parentOid">the (optionally) new guid for the parent instance</param>
	/// <param name="setTrackingStateAdded">sets TrackingState to added</param>
	public void CreateNewGuids(Guid parentOid, bool setTrackingStateAdded)
	{
		// The image gets a fresh Oid of its own and points at the parent through JobTargetOid, so
		// several images of one JobTarget keep distinct keys.
		Oid = SequentialGuidCreator.NewGuid();
		JobTargetOid = parentOid;
		// Passing false keeps the current tracking state, so a clone can get new ids without being
		// marked for insert.
		if(setTrackingStateAdded) TrackingState = TrackingState.Added;
	}

	/// <summary>
	///     creates new Ids for this model and all children, automatically assigns new Ids for models that reference this
	///     instnace
	/// </summary>
	public void CreateNewGuids(bool setTrackingStateAdded)
	{
		// The image gets a fresh Oid and a fresh sequential Guid as its JobTargetOid, so the caller
		// must point it at its JobTarget afterwards (AddImages does).
		CreateNewGuids(SequentialGuidCreator.NewGuid(), setTrackingStateAdded);
	}
	#endregion methods
}
