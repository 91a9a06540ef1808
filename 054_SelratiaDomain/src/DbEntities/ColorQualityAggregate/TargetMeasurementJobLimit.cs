using Selratia.Domain.Abstractions;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate;

/// <summary>
///     CQP-321 target limits are now stored on the JobCondition.
/// </summary>
[Serializable]
[Obsolete("CQP-321 target limits are now stored on the JobCondition")]
public class TargetMeasurementJobLimit : AbstractJobLimit
{
	#region field(s)

	private JobMeasurementEvaluation jobMeasurementEvaluation;
	private Guid                     jobMeasurementEvaluationOid;
	#endregion field(s)


	#region relation(s)

	/// <summary>
	///     the JobMeasurementEvaluation for this TargetMeasurementJobLimit
	/// </summary>
	[ReverseNavigationProperty(PropertyAlias = "MeEv")]
	public JobMeasurementEvaluation JobMeasurementEvaluation
	{
		get
		{
			return jobMeasurementEvaluation;
		}
		set
		{
			SetValuePersistent(ref jobMeasurementEvaluation, value, nameof(JobMeasurementEvaluation));
		}
	}


	/// <summary>
	///     the Oid of the JobMeasurementEvaluation for this TargetMeasurementJobLimit
	/// </summary>
	[ModelProperty(PropertyAlias = "MeEvId")]
	public Guid JobMeasurementEvaluationOid
	{
		get
		{
			return jobMeasurementEvaluationOid;
		}
		set
		{
			SetValuePersistent(ref jobMeasurementEvaluationOid, value, nameof(JobMeasurementEvaluationOid));
		}
	}
	#endregion relation(s)

	/// <summary>
	///     hydrates the JobMeasurementEvaluation and JobMeasurementEvaluationOid properties
	/// </summary>
	public void SetMeasurementEvaluation(JobMeasurementEvaluation newJobMeasurementEvaluation)
	{
		// Assigns the navigation first and then copies its Oid, so both always point at the same
		// evaluation; null is rejected.
		JobMeasurementEvaluation    = newJobMeasurementEvaluation ?? throw new ArgumentNullException(nameof(newJobMeasurementEvaluation));
		JobMeasurementEvaluationOid = newJobMeasurementEvaluation.Oid;
	}

	protected override ColorQuality GetColorQuality()
	{
		// Returns null when no evaluation is attached.
		return JobMeasurementEvaluation?.ColorQuality;
	}

	/// <summary>
	///     creates new Ids for this model and all children
	/// </summary>
	/// <param name="setTrackingStateAdded">sets TrackingState to added</param>
	public override void CreateNewGuids(bool setTrackingStateAdded)
	{
		// The base call makes new ids first; then the foreign key is refreshed from the
		// navigation, which must not be null here.
		CreateNewGuidsBase(setTrackingStateAdded);
		// Keeps the key in step with the attached evaluation after ids are regenerated.
		JobMeasurementEvaluationOid = JobMeasurementEvaluation.Oid;
	}
}
