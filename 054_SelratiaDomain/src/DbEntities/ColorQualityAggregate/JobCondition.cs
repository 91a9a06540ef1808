using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.Extensions;
using Selratia.Framework.Architecture;
using Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;
using Selratia.Spectrometer.Abstractions.Constants;
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Produce.Cq.Entities.Common.Enums;
using SequentialGuidCreator = Selratia.Framework.SequentialGuids.SequentialGuidCreator;
using SpectrometerSpecularType = Selratia.Spectrometer.Abstractions.Constants.SpecularType;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate
{
	/// <summary>
	/// Held differnt evaluation conditions that oder production usecases can be applied to color quality data
	/// </summary>
	public class JobCondition : ModelBase,
		ICloneableDetailEntity,
		IEvaluation,
		IFactsCondition,
		ISpecularCondition,
		IFilterTypePropertyInternals,
		IEvaluationConditionWithConditionOidAndName,
		IEvaluationCondition,
		INameable,
		IHasReadableNameAndOid // Condition selection lists
	{
		private ColorQuality colorQuality;
		private Guid colorQualityOid;
		private int? sequence;
		private StdIlluminantEnum stdIlluminantEnum;
		private StdObserverEnum stdObserverEnum;
		private string name;
		private bool? applySaunderson;
		private bool? subtractGlossStd;
		private double? glossSubtractionStd;
		private bool? subtractGlossSample;
		private double? glossSubtractionSample;
		private string geometry = string.Empty;
		private double? instrumentFactor;
		private double? instrumentOffset;
		private int? angleSequence;
		private string instrumentTypeId;
		private string instrumentSerialNumber;
		private ColorQualitySpecularGeometryType.ColorQualitySpecularTypeEnum specularTypeEnum;
		private SpectrumAdjustmentMode.SpectrumAdjustmentModeEnum? spectrumAdjustmentModeEnum;

		private string filterTypeId;
		private string aperture;
		private int? cutOff;

		private ColorQualitySpectrumFormat.SpectrumFormatEnum? spectrumFormatEnum;
		private ColorQualityBandpassCorrectedState? bandpassCorrectedState;

		private ManualTrackingCollection<JobLimit> qcColorQualityLimits;





		/// <summary>
		/// EF constructor
		/// </summary>
		[Obsolete("Please use IJobConditionFactory!")]
		public JobCondition()
		{

		}






		#region Properties and Methods

		/// <summary>
		/// Returns the Color quality to witch this condition belongs to.
		/// </summary>
		[DoNotSerializeToUi]
		[ReverseNavigationProperty(PropertyAlias = "CoQu")]
		public ColorQuality ColorQuality
		{
			get => colorQuality;
			set => SetValue(ref colorQuality, value);
		}

		[ModelProperty(PropertyAlias = "CQOid")]
		public Guid ColorQualityOid
		{
			get => colorQualityOid;
			set => SetValue(ref colorQualityOid, value);
		}


		/// <summary>
		/// Order of the conditions in the PerceivedConditions.
		/// </summary>
		[ModelProperty(PropertyAlias = "Se")]
		public int? Sequence
		{
			get => sequence;
			set => SetValuePersistent(ref sequence, value);
		}

		/// <summary>
		/// Returns the StdIlluminant of the condition.
		/// </summary>
		[Transient(PropertyAlias = "StIl")]
		public StdIlluminant StdIlluminant
		{
			// The lookup is done from the stored enum on every read, and only the enum is
			// persisted.
			get => Constants.StdIlluminant.TryGetFromEnum(StdIlluminantEnum);
			set => StdIlluminantEnum = value.Enum;
		}

		/// <summary>
		/// Returns the StdIlluminant of the condition.
		/// </summary>
		[ModelProperty(PropertyAlias = "StIlEnum")]
		public StdIlluminantEnum StdIlluminantEnum
		{
			get => stdIlluminantEnum;
			set => SetValuePersistent(ref stdIlluminantEnum, value);
		}

		/// <summary>
		/// Returns the StdObserver of the condition.
		/// </summary>
		[Transient(PropertyAlias = "StIl")]
		public StdObserver StdObserver
		{
			// Only the enum is persisted, and the StdObserver object is rebuilt from it on every
			// read.
			get => Constants.StdObserver.FromEnum(StdObserverEnum);
			set => StdObserverEnum = value.Enum;
		}

		/// <summary>
		/// Returns the StdObserver of the condition.
		/// </summary>
		[ModelProperty(PropertyAlias = "StObEnum")]
		public StdObserverEnum StdObserverEnum
		{
			get => stdObserverEnum;
			set => SetValuePersistent(ref stdObserverEnum, value);
		}

		/// <summary>
		/// Returns the name of the condition. If not set, returns the DisplayName.
		/// </summary>
		[ModelProperty(PropertyAlias = "Na")]
		public string Name
		{
			// Reading Name never returns null or empty while a display name can be generated,
			// because it falls back to the generated text. Reading Name and writing it back stores
			// that generated text as a fixed name, so it no longer follows later changes to
			// illuminant, geometry or filter.
			get => DisplayName;
			set => SetValuePersistent(ref name, value);
		}

		/// <summary>
		/// Returns the DisplayName of the condition.
		/// </summary>
		public string DisplayName => IsNameEmpty ? GenerateDisplayName() : name;

		/// <summary>
		/// Checks if the conditions name is set correctly.
		/// </summary>
		public bool IsNameEmpty => string.IsNullOrEmpty(name);

		/// <summary>
		/// Generates the DisplayName of the condition.
		/// </summary>
		/// <returns>DisplayName</returns>
		public string GenerateDisplayName()
		{
			// The queue sets the order of the parts: illuminant/observer, specular-geometry,
			// specular type in parentheses, combined filter type, then adjustment mode. Any part
			// left as wildcard or None is skipped, so a condition with nothing set gives an empty
			// string.
			var queue = new Queue<string>();

			var stdIllObs = Constants.StdIlluminantObserver.TryFromIllAndObs(StdIlluminant, StdObserver);
			if (stdIllObs != null)
				queue.Enqueue(stdIllObs.DisplayName);

			// Specular & Geometry & Combined FilterType
			var specularGeometryType = SpecularGeometryType.FromSpecularAndGeometryOrDefault(GeometryType, SpecularType);

			if (specularGeometryType != SpecularGeometryType.Wildcard)
				queue.Enqueue(specularGeometryType.DisplayName);

			// The plain specular type is added in parentheses only for the combined D8SciSce
			// geometry, because that type alone does not say which specular mode applies.
			if (specularGeometryType == SpecularGeometryType.D8SciSce && SpecularType != SpectrometerSpecularType.Wildcard)
				queue.Enqueue($"({SpecularType.DisplayName})");

			// A null filter type counts as wildcard and is left out of the name.
			var filterType = ColorQualityFilterType?.ToFilterTypeCombined() ?? FilterTypeCombined.Wildcard;
			if (filterType != FilterTypeCombined.Wildcard)
				queue.Enqueue(filterType.DisplayName);

			// Mode
			if (SpectrumAdjustmentMode != SpectrumAdjustmentMode.None)
				queue.Enqueue(SpectrumAdjustmentMode.Name);

			// Parts are joined with single spaces, in the order they were queued.
			return string.Join<string>(' ', queue);
		}

		/// <summary>
		/// Returns the "apply saunderson" value of the condition.
		/// </summary>
		[ModelProperty(PropertyAlias = "ApSa")]
		public bool? ApplySaunderson
		{
			get => applySaunderson;
			set => SetValuePersistent(ref applySaunderson, value);
		}

		/// <summary>
		/// Returns the value for subtracting the gloss standard of the condition.
		/// </summary>
		[ModelProperty(PropertyAlias = "SuGlSt")]
		public bool? SubtractGlossStd
		{
			get => subtractGlossStd;
			set => SetValuePersistent(ref subtractGlossStd, value);
		}

		/// <summary>
		/// Returns the gloss subtraction value for standard samples of the condition.
		/// </summary>
		[ModelProperty(PropertyAlias = "GlSuSt")]
		public double? GlossSubtractionStd
		{
			get => glossSubtractionStd;
			set => SetValuePersistent(ref glossSubtractionStd, value);
		}

		/// <summary>
		/// Returns the value for subtracting the sample gloss of the condition.
		/// </summary>
		[ModelProperty(PropertyAlias = "SuGlSa")]
		public bool? SubtractGlossSample
		{
			get => subtractGlossSample;
			set => SetValuePersistent(ref subtractGlossSample, value);
		}

		/// <summary>
		/// Returns the gloss subtraction value for samples of the condition.
		/// </summary>
		[ModelProperty(PropertyAlias = "GlSuSa")]
		public double? GlossSubtractionSample
		{
			get => glossSubtractionSample;
			set => SetValuePersistent(ref glossSubtractionSample, value);
		}

		/// <summary>
		/// Returns the instrumental factor of the condition.
		/// </summary>
		[ModelProperty(PropertyAlias = "InFa")]
		public double? InstrumentFactor
		{
			get => instrumentFactor;
			set => SetValuePersistent(ref instrumentFactor, value);
		}

		/// <summary>
		/// Returns the instrumental offset of the condition.
		/// </summary>
		[ModelProperty(PropertyAlias = "InOf")]
		public double? InstrumentOffset
		{
			get => instrumentOffset;
			set => SetValuePersistent(ref instrumentOffset, value);
		}

		[ModelProperty(PropertyAlias = "An")]
		public int? AngleSequence
		{
			get => angleSequence;
			set => SetValuePersistent(ref angleSequence, value);
		}


		[Transient(PropertyAlias = "InTy")]
		public InstrumentType InstrumentType => InstrumentType.FromId(InstrumentTypeId);

		[ModelProperty(PropertyAlias = "InTyId")]
		public string InstrumentTypeId
		{
			get => instrumentTypeId;
			set => SetValuePersistent(ref instrumentTypeId, value);
		}

		[ModelProperty(PropertyAlias = "InSeNu")]
		public string InstrumentSerialNumber
		{
			get => instrumentSerialNumber;
			set => SetValuePersistent(ref instrumentSerialNumber, value);
		}

		/// <summary>
		/// Returns the Geometry.
		/// </summary>
		[ModelProperty(PropertyAlias = "Ge")]
		public string Geometry
		{
			get => geometry;
			set => SetValuePersistent(ref geometry, value);
		}

		/// <summary>
		/// Returns the geometry type included in the condition.
		/// </summary>
		[Transient(PropertyAlias = "GeTy")]
		public GeometryType GeometryType
		{
			// The geometry is kept as its code string. Reading parses the code and writing stores
			// the type's code.
			get => GeometryType.GetGeometryType(Geometry);
			set => Geometry = value.Code;
		}

		/// <summary>
		/// Returns the Oid for this condition.
		/// </summary>
		[Transient(PropertyAlias = "CoOi")]
		public Guid ConditionOid => Oid;

		[ModelProperty(PropertyAlias = "Sp")]
		public ColorQualitySpecularGeometryType.ColorQualitySpecularTypeEnum SpecularTypeEnum
		{
			get => specularTypeEnum;
			set => SetValuePersistent(ref specularTypeEnum, value);
		}

		public SpectrometerSpecularType GetSpecularType() => SpecularType;

		[Transient(PropertyAlias = "SpTy")]
		public SpectrometerSpecularType SpecularType
		{
			// The specular type is not stored directly. It is converted to and from the persisted
			// SpecularTypeEnum on every access.
			get => SpecularTypeEnum.ToSpecularType();
			set => SpecularTypeEnum = value.ToColorQualitySpecularTypeEnum();
		}

		/// <summary>
		/// Returns the SpectrumAdjustmentModeEnum of the condition.
		/// </summary>
		[ModelProperty(PropertyAlias = "SpAdMoEn")]
		public SpectrumAdjustmentMode.SpectrumAdjustmentModeEnum? SpectrumAdjustmentModeEnum
		{
			get => spectrumAdjustmentModeEnum;
			set => SetValuePersistent(ref spectrumAdjustmentModeEnum, value);
		}

		/// <summary>
		/// Returns the SpectrumAdjustmentMode of the condition.
		/// </summary>
		[Transient(PropertyAlias = "SpAdMo")]
		public SpectrumAdjustmentMode SpectrumAdjustmentMode
		{
			get => SpectrumAdjustmentMode.GetFromEnum(SpectrumAdjustmentModeEnum);
			// Assigning null stores a null mode enum.
			set => SpectrumAdjustmentModeEnum = value?.ModeEnum;
		}

		[ModelProperty(PropertyAlias = "FTId")]
		public string FilterTypeId
		{
			get => filterTypeId;
			set => SetValuePersistent(ref filterTypeId, value);
		}

		[ModelProperty(PropertyAlias = "Ap")]
		public string Aperture
		{
			get => aperture;
			set => SetValuePersistent(ref aperture, value);
		}

		[ModelProperty(PropertyAlias = "CuOf")]
		public int? CutOff
		{
			get => cutOff;
			set => SetValuePersistent(ref cutOff, value);
		}

		[Transient(PropertyAlias = "CoQuFiTy")]
		public ColorQualityFilterType ColorQualityFilterType
		{
			// The filter type is read and written through the explicit interface, which works from
			// FilterTypeId, Aperture and CutOff.
			get => ((IFilterTypePropertyInternals)this).GetColorQualityFilterType();
			set => ((IFilterTypePropertyInternals)this).SetColorQualityFilterType(value);
		}

		/// <summary>
		/// The facts spectrum format is always the default max-range format, whatever
		/// SpectrumFormatEnum holds.
		/// </summary>
		public ColorQualitySpectrumFormat GetFactsSpectrumFormat() => ColorQualitySpectrumFormat.NewDefaultMaxRange;

		[ModelProperty(PropertyAlias = "SFEnum")]
		public ColorQualitySpectrumFormat.SpectrumFormatEnum? SpectrumFormatEnum
		{
			get => spectrumFormatEnum;
			set => SetValuePersistent(ref spectrumFormatEnum, value);
		}

		[Transient(PropertyAlias = "SF")]
		public ColorQualitySpectrumFormat SpectrumFormat
		{
			get
			{
				// A null enum, or one that matches no known format, gives Wildcard, so this getter
				// never returns null.
				var sf = ColorQualitySpectrumFormat.Wildcard;
				if (SpectrumFormatEnum != null)
					sf = ColorQualitySpectrumFormat.GetSpectrumFormatByEnumOrDefault((int)SpectrumFormatEnum,
						ColorQualitySpectrumFormat.Wildcard);
				return sf;
			}
			// Assigning null stores null, which reads back as Wildcard.
			set => SpectrumFormatEnum = value?.Enum;
		}

		/// <summary>
		/// Bandpass correction state of the Color Quality Data linked to this condition.
		/// Null, if the correction state has not been automatically validated.
		/// </summary>
		[ModelProperty(PropertyAlias = "BaPa")]
		public ColorQualityBandpassCorrectedState? BandpassCorrectedState
		{
			get => bandpassCorrectedState;
			set => SetValue(ref bandpassCorrectedState, value);
		}



		#region QcColorQualityLimits

		/// <summary>
		/// Returns, or creates if needed, the QcColorQualityLimits for this condition.
		/// </summary>
		[ModelProperty(PropertyAlias = "QcCQL")]
		public virtual ManualTrackingCollection<JobLimit> QcColorQualityLimits => qcColorQualityLimits ??= new ManualTrackingCollection<JobLimit>();

		/// <summary>
		/// This returns the same tracking collection, seen through a read-only interface, not a
		/// copy.
		/// </summary>
		public IReadOnlyCollection<JobLimit> GetJobLimits() => QcColorQualityLimits;

		/// <summary>
		/// Gets the number of joblimits
		/// </summary>
		/// <returns>An int value representing the number of limits saved for a specific Job.</returns>
		public int NumberOfJobLimits => QcColorQualityLimits.Count;

		/// <summary>
		/// Returns a list of all and group joblimits.
		/// </summary>
		/// <returns>List of JobLimits.</returns>
		public List<JobLimit> GetAllAndGroupJobLimits() => QcColorQualityLimits.Where(j => j.GroupType != JobLimitGroupType.Targets).ToList();

		/// <summary>
		/// Gets the number of all and group limits for this Job.
		/// </summary>
		/// <returns>An int value representing the number of all and group limits.</returns>
		public int NumberOfAllAndGroupLimits => GetAllAndGroupJobLimits().Count;


		/// <summary>
		/// Returns a list of all JobLimits of type 'Target'.
		/// </summary>
		public List<JobLimit> GetTargetJobLimits() => QcColorQualityLimits.Where(j => j.GroupType == JobLimitGroupType.Targets).ToList();

		/// <summary>
		/// Returns a list of JobLimits of type 'Target' for a specified Measurement.
		/// </summary>
		/// <param name="targetMeasurementOid">Measurement Oid to identify a configuration wise unique Measurement target</param>
		/// <returns>List of JobLimits of type 'Target'</returns>
		public List<JobLimit> GetTargetJobLimits(Guid targetMeasurementOid)
		{
			Check.NullCheck(targetMeasurementOid, nameof(targetMeasurementOid), nameof(GetTargetJobLimits));

			// This matches only on the target measurement and does not filter by group type.
			return QcColorQualityLimits.Where(j => j.TargetMeasurementOid == targetMeasurementOid).ToList();
		}

		public JobLimit GetTargetJobLimits(Guid targetMeasurementOid, LimitIdentifier limitIdentifier)
		{
			Check.NullCheck(targetMeasurementOid, nameof(targetMeasurementOid), nameof(GetTargetJobLimits));
			Check.NullCheck(limitIdentifier, nameof(limitIdentifier), nameof(GetTargetJobLimits));

			// Returns the first limit matching both the target measurement and the attribute type,
			// or null if none matches.
			return QcColorQualityLimits.FirstOrDefault(j => j.TargetMeasurementOid == targetMeasurementOid && j.AttributeType == limitIdentifier.AttributeType);
		}

		/// <summary>
		/// Returns the number of targets for this joblimits collection.
		/// </summary>
		public int NumberOfTargetLimits => GetTargetJobLimits().Count;

		/// <summary>
		/// Adds a job limit.
		/// </summary>
		public void AddJobLimit(JobLimit newJobLimit)
		{
			// Check new job limit
			Check.ArgumentNullCheck(newJobLimit, nameof(newJobLimit), nameof(AddJobLimit));

			// Check duplicate
			if (newJobLimit.GroupType == JobLimitGroupType.Targets)
			{
				// Target limits must be unique per attribute type and target measurement. All and
				// group limits must be unique per attribute type and group type. On a duplicate
				// the method throws InvalidOperationException and the collection is left
				// unchanged.
				if (GetTargetJobLimits().Any(i => i.AttributeTypeOid == newJobLimit.AttributeTypeOid
					&& (i.TargetMeasurementOid == newJobLimit.TargetMeasurementOid)))
				{
					throw new InvalidOperationException($"Limit for '{newJobLimit.AttributeType}' for targetMeasurement {newJobLimit.TargetMeasurementOid} is already in the list of limits.");
				}
			}
			else
			{
				if (GetAllAndGroupJobLimits().Any(i => i.AttributeTypeOid == newJobLimit.AttributeTypeOid && i.GroupType == newJobLimit.GroupType))
				{
					throw new InvalidOperationException($"Limit for '{newJobLimit.AttributeType}' of Type {newJobLimit.GroupType} is already in the list of limits.");
				}
			}

			// Add to collection
			newJobLimit.SetCondition(this);
			// The limit is linked to this condition before it joins the collection, so no limit is
			// ever in the list without its owner set.
			QcColorQualityLimits.Add(newJobLimit);
		}

		/// <summary>
		/// Deletes all joblimits.
		/// </summary>
		public void DeleteJobLimits()
		{
			QcColorQualityLimits.DeleteAllItems();
		}

		/// <summary>
		/// Deletes all target joblimits.
		/// </summary>
		public void DeleteTargetJobLimits()
		{
			// The target limits are copied to a separate list first, so the tracking collection is
			// not enumerated while items are deleted from it.
			var targetLimits = GetTargetJobLimits();

			foreach (var targetLimit in targetLimits)
			{
				QcColorQualityLimits.DeleteItem(targetLimit);
			}
		}

		public void DeleteJobLimitsForTarget(Guid targetMeasurementOid)
		{
			// The limits are copied to a list before deleting, for the same reason as above.
			var targetLimits = GetTargetJobLimits(targetMeasurementOid);

			foreach (var targetLimit in targetLimits)
			{
				QcColorQualityLimits.DeleteItem(targetLimit);
			}
		}

		public void DeleteJobLimit(Guid oid)
		{
			var found = QcColorQualityLimits.FirstOrDefault(i => i.Oid == oid);

			// An unknown oid is ignored without error.
			TryDeleteJobLimit(found);
		}

		/// <summary>
		/// Deletes a specified joblimit from collection
		/// </summary>
		/// <param name="found">JobLimit to delete</param>
		private void TryDeleteJobLimit(JobLimit found)
		{
			if (found == null)
				return;

			QcColorQualityLimits.DeleteItem(found);
		}

		#endregion QcColorQualityLimits

		#region Common Interface Implementations

		public void CreateNewGuids(bool setTrackingStateAdded)
		{
			// The new Oid is assigned before the loop, so every limit's ConditionOid points to the
			// new identity and not the old one.
			Oid = SequentialGuidCreator.NewGuid();

			foreach (var jobLimit in QcColorQualityLimits)
			{
				jobLimit.CreateNewGuids(setTrackingStateAdded);
				jobLimit.ConditionOid = Oid;
			}

			// When the flag is false, the tracking state is left as it was, even though all Oids
			// have changed.
			if (setTrackingStateAdded)
				TrackingState = TrackingState.Added;
		}

		public void UncoupleItemsForExport()
		{
		}

		public void SetTrackingStateToDeleted()
		{
			// Deletion cascades, so each owned limit is also marked deleted and none is left
			// pointing to a deleted condition.
			TrackingState = TrackingState.Deleted;

			foreach (var jobLimit in QcColorQualityLimits)
			{
				jobLimit.SetTrackingStateToDeleted();
			}
		}

		#endregion

		public void SetFacts(IFactsCondition filterCondition)
		{
			Check.ArgumentNullCheck(filterCondition, nameof(filterCondition), nameof(SetFacts));

			// Only instrument, geometry, aperture and filter facts are copied. Illuminant,
			// observer, gloss and adjustment settings are left untouched.
			Geometry = filterCondition.Geometry;
			InstrumentTypeId = filterCondition.InstrumentTypeId;
			InstrumentSerialNumber = filterCondition.InstrumentSerialNumber;
			ColorQualityFilterType = filterCondition.ColorQualityFilterType;
			Aperture = filterCondition.Aperture;
			ColorQualityFilterType = filterCondition.ColorQualityFilterType;
		}

		public void SetEvaluationConditions(IReadOnlyEvaluationCondition evaluationCondition)
		{
			Check.ArgumentNullCheck(evaluationCondition, nameof(evaluationCondition), nameof(SetEvaluationConditions));

			// Observer and illuminant come from one pair, so they always stay consistent with each
			// other.
			var stdObsIll = evaluationCondition.GetStdIlluminantObserver();
			StdObserver = stdObsIll.Observer;
			StdIlluminant = stdObsIll.Illuminant;

			// Every value is copied as-is, nulls included, so a null in the source clears the
			// value here.
			SubtractGlossStd = evaluationCondition.GetSubtractGlossStd();
			GlossSubtractionStd = evaluationCondition.GetGlossSubtractionStd();
			SubtractGlossSample = evaluationCondition.GetSubtractGlossSample();
			GlossSubtractionSample = evaluationCondition.GetGlossSubtractionSample();

			InstrumentFactor = evaluationCondition.GetInstrumentFactor();
			InstrumentOffset = evaluationCondition.GetInstrumentOffset();
			ApplySaunderson = evaluationCondition.GetApplySaunderson();
			SpectrumAdjustmentMode = evaluationCondition.GetSpectrumAdjustmentMode();
			AngleSequence = evaluationCondition.GetAngleSequence();
		}


		public static IEvaluationCondition CreateEvaluationCondition(IReadOnlyEvaluationCondition evaluationCondition, SpecularGeometryType specularGeometryType)
		{
			Check.ArgumentNullCheck(evaluationCondition, nameof(evaluationCondition), nameof(CreateEvaluationCondition));
			Check.ArgumentNullCheck(specularGeometryType, nameof(specularGeometryType), nameof(CreateEvaluationCondition));

			var geometryType = specularGeometryType.GetGeometryType();
			// With no angle sequence, the geometry's default sequence picks the specular type.
			var specularType = geometryType.GetSpecularTypeFromAngleSequence(evaluationCondition.GetAngleSequence() ?? geometryType.DefaultSequence);
			var stdObsIll = evaluationCondition.GetStdIlluminantObserver();
			var angleSequence = evaluationCondition.GetAngleSequence();

			// An angle sequence below 1 is stored as null (0 becomes null, 2 stays 2). The
			// specular type above was still derived from the raw value. SpectrumFormatEnum is not
			// set and stays null.
			var result = new PrivateEvaluationCondition()
			{
				StdIlluminantEnum = stdObsIll.Illuminant.Enum,
				StdObserverEnum = stdObsIll.Observer.Enum,
				SubtractGlossStd = evaluationCondition.GetSubtractGlossStd(),
				GlossSubtractionStd = evaluationCondition.GetGlossSubtractionStd(),
				SubtractGlossSample = evaluationCondition.GetSubtractGlossSample(),
				GlossSubtractionSample = evaluationCondition.GetGlossSubtractionSample(),
				InstrumentFactor = evaluationCondition.GetInstrumentFactor(),
				InstrumentOffset = evaluationCondition.GetInstrumentOffset(),
				ApplySaunderson = evaluationCondition.GetApplySaunderson(),
				SpectrumAdjustmentModeEnum = evaluationCondition.GetSpectrumAdjustmentMode().ModeEnum,
				AngleSequence = angleSequence < 1 ? null : angleSequence,
				SpecularTypeEnum = specularType.ToColorQualitySpecularTypeEnum(),
			};
			return result;
		}

		public void SetSpecularGeometryType(SpecularGeometryType specularGeometryType)
		{
			// Only the pure D8Sci and D8Sce types carry a specular mode, so only they overwrite
			// SpecularType. Every other type keeps the existing specular setting, while the
			// geometry is always replaced.
			if (specularGeometryType == SpecularGeometryType.D8Sci || specularGeometryType == SpecularGeometryType.D8Sce)
				SpecularType = specularGeometryType.GetSpecularType();

			GeometryType = specularGeometryType.GetGeometryType();
		}


		/// <summary>
		/// A plain holder for evaluation values produced by CreateEvaluationCondition. Its setters
		/// do not go through SetValuePersistent, so changes are not tracked.
		/// </summary>
		internal class PrivateEvaluationCondition : IEvaluationCondition, ISpecularCondition
	{
		public ColorQualitySpecularGeometryType.ColorQualitySpecularTypeEnum SpecularTypeEnum { get; set; }
		public StdIlluminantEnum StdIlluminantEnum { get; set; }
		public StdObserverEnum StdObserverEnum { get; set; }

		public bool? SubtractGlossStd { get; set; }

		public double? GlossSubtractionStd { get; set; }

		public bool? SubtractGlossSample { get; set; }

		public double? GlossSubtractionSample { get; set; }

		public double? InstrumentFactor { get; set; }

		public double? InstrumentOffset { get; set; }

		public bool? ApplySaunderson { get; set; }

		public SpectrumAdjustmentMode.SpectrumAdjustmentModeEnum? SpectrumAdjustmentModeEnum { get; set; }
		public int? AngleSequence { get; set; }

		public ColorQualitySpectrumFormat.SpectrumFormatEnum? SpectrumFormatEnum { get; set; }
	};



		#endregion

	}
}
