/*
 * Stores one evaluation of a color quality job under a single illuminant, observer, specular,
 * instrument and gloss condition, together with its outcome. Most settings live in backing fields
 * and are written through SetValuePersistent. Passed, Status, PassedIndex, Score, RightFirstTime
 * and SetupDowntimeHours go through lazy attribute wrappers instead, and these read and write a
 * JobEvalAttributeContext that is built the first time it is needed. The two failure counts are
 * recomputed from the parent job's first sequence on every read, and each result is written back
 * into a persisted field. Condition is looked up in the parent job's conditions on each read and
 * is not stored.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using Selratia.Domain.Abstractions;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Attributes;
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.AttributeImplementation;
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.PassedDecision.JobEvalAttributes;
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Scoring.JobEvalAttributes;
using Selratia.Domain.Attributes.LazyAccess;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Produce.Cq.Entities.Common.Enums;
using static Selratia.Domain.Constants.SpectrumAdjustmentMode;
using static Selratia.Domain.DbEntities.ColorQualityAggregate.Enums.ColorQualitySpecularGeometryType;
using static Selratia.Domain.DbEntities.ColorQualityAggregate.Enums.ColorQualitySpectrumFormat;
using Selratia.Domain.Abstractions.Factory;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate
{
	public class JobEvaluation : ModelBase, IEvaluation, IFactsCondition, ISpecularCondition, IFilterTypePropertyInternals,
		IEvaluationConditionWithConditionOidAndName, IEvaluationCondition, ICloneableDetailEntity, IJobItemStatus, IDeletable,
		ITouchableAttributes
	{
		/// <summary>
		/// Cached context. It is null until AttributeContext is first read, and
		/// ClearAttributeContexts sets it back to null so the next read builds a new one.
		/// </summary>
		private JobEvalAttributeContext attributeContext;

		/// <summary>
		/// Each wrapper is given a callback to AttributeContext rather than the context object, so
		/// it keeps working after ClearAttributeContexts replaces the context.
		/// </summary>
		private readonly AttributeLazyCompoundNullableBool<AttrJobEvalPassed> attributeLazyPassed;
		private readonly AttributeLazyCompoundDouble<AttrJobEvalScore> attributeLazyScore;
		private readonly AttributeLazy<AttrRightFirstTime, bool?> attributeLazyRightFirstTime;
		private readonly AttributeLazyTotalHours<AttrJobSetupDowntime> attributeLazyJobSetupDowntime;

		private ColorQuality colorQuality;
		private Guid colorQualityOid;
		private Guid conditionOid;
		private int? strengthRelatedFailuresDbValue;
		private int? nonStrengthRelatedFailuresDbValue;
		private StdIlluminantEnum stdIlluminantEnum;
		private StdObserverEnum stdObserverEnum;
		private ColorQualitySpecularTypeEnum specularTypeEnum;
		private string geometry;
		private string instrumentType;
		private string instrumentSerialNumber;
		private int? angleSequence;
		private double? instrumentFactor;
		private double? instrumentOffset;
		private bool? applySaunderson;
		private SpectrumAdjustmentModeEnum? spectrumAdjustmentModeEnum;
		private bool? subtractGlossStd;
		private double? glossSubtractionStd;
		private bool? subtractGlossSample;
		private double? glossSubtractionSample;
		private string filterTypeId;
		private string aperture;
		private int? cutOff;
		private SpectrumFormatEnum? spectrumFormatEnum;
		private ColorQualityBandpassCorrectedState? bandpassCorrectedState;

		[DoNotSerializeToUi]
		[NotMapped]
		[Transient(PropertyAlias = "AtCo")]
		public JobEvalAttributeContext AttributeContext
		{
			// Creates and initializes the context only once per cached instance. If creation or
			// Initialize throws, the error is logged and this getter returns null, and the next
			// read tries again because the field may still be null.
			get
			{
				try
				{
					if (this.attributeContext == null)
					{
						this.attributeContext =
							ServiceLocator.ObjectFactory.Create<JobEvalAttributeContext>();
						this.attributeContext.Initialize(this);
					}

					return this.attributeContext;
				}
				catch (Exception e)
				{
					ServiceLocator.ObjectFactory.Create<IColibriLoggerSingleton>().Error(e);
					return null;
				}
			}
		}

		[ReverseNavigationProperty(PropertyAlias = "MeCo")]
		public ColorQuality ColorQuality
		{
			get => this.colorQuality;
			set => this.SetValuePersistent(ref this.colorQuality, value);
		}

		[ModelProperty(PropertyAlias = "CQOid")]
		public Guid ColorQualityOid
		{
			get => this.colorQualityOid;
			set => this.SetValuePersistent(ref this.colorQualityOid, value);
		}

		[ModelProperty(PropertyAlias = "CoId")]
		public Guid ConditionOid
		{
			get => this.conditionOid;
			set => this.SetValuePersistent(ref this.conditionOid, value);
		}

		public string DisplayName
		{
			// Joins the illuminant and observer enum names with a slash.
			get => $"{this.StdIlluminantEnum}/{this.StdObserverEnum}";
		}

		[Transient(PropertyAlias = "Co")]
		public JobCondition Condition
		{
			// Computed on every read. It returns null when there is no parent job or the job has
			// no condition list. Otherwise it returns the first condition whose
			// FitsEvaluationFilter accepts this evaluation, or null if none does.
			get
			{
				var job = this.ColorQuality;
				if (job == null)
				{
					return null;
				}

				var conditions = job.Conditions;
				if (conditions == null)
				{
					return null;
				}

				return conditions.FirstOrDefault(c => c.FitsEvaluationFilter(this));
			}
		}

		public JobEvaluation()
		{
			// Geometry starts as an empty string rather than null.
			this.geometry = string.Empty;
			// Every wrapper gets three things: the context accessor, a callback that marks this
			// entity modified only if it is currently unchanged, and a check for the deleted
			// tracking state.
			this.attributeLazyPassed = new AttributeLazyCompoundNullableBool<AttrJobEvalPassed>(() => this.AttributeContext,
				this.SetToModifiedIfCurrentTrackingStateIsUnchanged, this.IsModelBaseTrackingStateDeletedFunction);
			this.attributeLazyScore = new AttributeLazyCompoundDouble<AttrJobEvalScore>(() => this.AttributeContext,
				this.SetToModifiedIfCurrentTrackingStateIsUnchanged, this.IsModelBaseTrackingStateDeletedFunction);
			this.attributeLazyRightFirstTime = new AttributeLazy<AttrRightFirstTime, bool?>(() => this.AttributeContext,
				this.SetToModifiedIfCurrentTrackingStateIsUnchanged, this.IsModelBaseTrackingStateDeletedFunction);
			this.attributeLazyJobSetupDowntime = new AttributeLazyTotalHours<AttrJobSetupDowntime>(() => this.AttributeContext,
				this.SetToModifiedIfCurrentTrackingStateIsUnchanged, this.IsModelBaseTrackingStateDeletedFunction);
		}

		[ModelProperty(PropertyAlias = "Pa")]
		public bool? Passed
		{
			get => this.attributeLazyPassed.Value;
			set => this.attributeLazyPassed.Value = value;
		}

		[ModelProperty(PropertyAlias = "St")]
		public string Status
		{
			// Status is the text Result of the same wrapper that backs Passed, so the two share
			// one attribute.
			get => this.attributeLazyPassed.Result;
			set => this.attributeLazyPassed.Result = value;
		}

		[ModelProperty(PropertyAlias = "Sc")]
		public double? Score
		{
			// The getter passes the stored double through GetSqlCompatibleValue. The setter stores
			// NaN when it is given null.
			get => this.attributeLazyScore.Value.GetSqlCompatibleValue();
			set => this.attributeLazyScore.Value = value ?? double.NaN;
		}

		[ModelProperty(PropertyAlias = "Rft")]
		public bool? RightFirstTime
		{
			get => this.attributeLazyRightFirstTime.Value;
			set => this.attributeLazyRightFirstTime.Value = value;
		}

		[ModelProperty(PropertyAlias = "SeDoTi")]
		public double? SetupDowntimeHours
		{
			// The wrapper holds a duration. Reading gives its total hours, or null when there is
			// none. Writing goes through the wrapper's TotalHours setter.
			get => this.attributeLazyJobSetupDowntime.Value?.TotalHours;
			set => this.attributeLazyJobSetupDowntime.TotalHours = value;
		}

		[ModelProperty(PropertyAlias = "StRelFail")]
		public int? StrengthRelatedFailures
		{
			get
			{
				try
				{
					// The result stays null when there is no parent job, no sequence list, or an
					// empty list. Otherwise counting starts at 0.
					int? result = null;

					if (this.ColorQuality?.JobSequences?.Count > 0)
					{
						result = 0;
						// Only the first job sequence is scanned, across every measurement and
						// each of its evaluations.
						foreach (var measurement in this.ColorQuality.JobSequences[0].Measurements)
						{
							foreach (var evaluation in measurement.JobMeasurementEvaluations)
							{
								// Only StrengthRelated == true adds to the count, and null is
								// skipped. For example, evaluations with true, false and null give
								// 1.
								if (evaluation.StrengthRelated.HasValue)
								{
									if (evaluation.StrengthRelated.Value)
									{
										result = result + 1;
									}
								}
							}
						}
					}

					// The computed value is stored through the protected setter into
					// strengthRelatedFailuresDbValue, so the persisted field matches what was last
					// read. The setter writes the field directly, so this does not recurse into
					// the getter.
					this.StrengthRelatedFailures = result;

					return result;
				}
				catch (Exception e)
				{
					// On any exception the error is logged and null is returned, and the stored
					// field is not updated.
					ServiceLocator.ObjectFactory.Create<IColibriLoggerSingleton>().Error(e);

					return null;
				}
			}
			// Writes only the persisted copy. The getter never reads this field.
			protected set => this.SetValuePersistent(ref this.strengthRelatedFailuresDbValue, value);
		}

		[ModelProperty(PropertyAlias = "NonStRelFail")]

		public int? NonStrengthRelatedFailures
		{
			get
			{
				try
				{
					int? result = null;

					if (this.ColorQuality?.JobSequences?.Count > 0)
					{
						result = 0;
						foreach (var measurement in this.ColorQuality.JobSequences[0].Measurements)
						{
							foreach (var evaluation in measurement.JobMeasurementEvaluations)
							{
								// A null Passed or StrengthRelated counts as false. An evaluation
								// is counted when it neither passed nor is strength related. For
								// example: Passed null with StrengthRelated null is counted;
								// Passed false with StrengthRelated true is not counted, since the
								// other count includes it; Passed true is never counted.
								var passed = evaluation.Passed.HasValue && evaluation.Passed.Value;
								var strengthRelated = evaluation.StrengthRelated.HasValue && evaluation.StrengthRelated.Value;
								if (!passed && !strengthRelated)
								{
									result = result + 1;
								}
							}
						}
					}

					// As with the strength-related count, the result is mirrored into
					// nonStrengthRelatedFailuresDbValue on every successful read.
					this.NonStrengthRelatedFailures = result;
					return result;
				}
				catch (Exception e)
				{
					ServiceLocator.ObjectFactory.Create<IColibriLoggerSingleton>().Error(e);

					return null;
				}
			}
			protected set => this.SetValuePersistent(ref this.nonStrengthRelatedFailuresDbValue, value);
		}

		[ModelProperty(PropertyAlias = "CrDa")]
		public DateTime CreationDate
		{
			// Takes the parent job's creation date. Without a parent it returns the current UTC
			// time on each read. The setter discards anything assigned to it.
			get => this.ColorQuality?.CreationDate ?? DateTime.UtcNow;
			protected set
			{
			}
		}

		[DoNotSerializeToUi]
		[ModelProperty(PropertyAlias = "PaInd")]
		public int? PassedIndex
		{
			// Index of the same Passed wrapper, which is also reached through Passed and Status.
			get => this.attributeLazyPassed.Index;
			set => this.attributeLazyPassed.Index = value;
		}

		[Transient(PropertyAlias = "StIl")]
		public StdIlluminant StdIlluminant
		{
			// The object form is derived from the stored enum, and setting it stores only the
			// object's Enum.
			get => StdIlluminant.TryGetFromEnum(this.StdIlluminantEnum);
			set => this.StdIlluminantEnum = value.Enum;
		}

		[ModelProperty(PropertyAlias = "StIlEnum")]
		public StdIlluminantEnum StdIlluminantEnum
		{
			get => this.stdIlluminantEnum;
			set => this.SetValuePersistent(ref this.stdIlluminantEnum, value);
		}

		[Transient(PropertyAlias = "StOb")]
		public StdObserver StdObserver
		{
			get => StdObserver.FromEnum(this.StdObserverEnum);
			set => this.StdObserverEnum = value.Enum;
		}

		[ModelProperty(PropertyAlias = "StObEnum")]
		public StdObserverEnum StdObserverEnum
		{
			get => this.stdObserverEnum;
			set => this.SetValuePersistent(ref this.stdObserverEnum, value);
		}

		[Transient(PropertyAlias = "SpTy")]
		public SpecularType SpecularType
		{
			// The specular type is kept only as ColorQualitySpecularTypeEnum and converted in both
			// directions on each access.
			get => this.SpecularTypeEnum.ToSpecularType();
			set => this.SpecularTypeEnum = value.ToColorQualitySpecularTypeEnum();
		}

		public SpecularType GetSpecularType()
		{
			return this.SpecularType;
		}

		[ModelProperty(PropertyAlias = "Sp")]
		public ColorQualitySpecularTypeEnum SpecularTypeEnum
		{
			get => this.specularTypeEnum;
			set => this.SetValuePersistent(ref this.specularTypeEnum, value);
		}

		[ModelProperty(PropertyAlias = "Ge")]
		public string Geometry
		{
			get => this.geometry;
			set => this.SetValuePersistent(ref this.geometry, value);
		}

		[ModelProperty(PropertyAlias = "InTy")]
		public string InstrumentTypeId
		{
			get => this.instrumentType;
			set => this.SetValuePersistent(ref this.instrumentType, value);
		}

		[ModelProperty(PropertyAlias = "InSeNu")]
		public string InstrumentSerialNumber
		{
			get => this.instrumentSerialNumber;
			set => this.SetValuePersistent(ref this.instrumentSerialNumber, value);
		}

		[ModelProperty(PropertyAlias = "An")]
		public int? AngleSequence
		{
			get => this.angleSequence;
			set => this.SetValuePersistent(ref this.angleSequence, value);
		}

		[ModelProperty(PropertyAlias = "InFa")]
		public double? InstrumentFactor
		{
			get => this.instrumentFactor;
			set => this.SetValuePersistent(ref this.instrumentFactor, value);
		}

		[ModelProperty(PropertyAlias = "InOf")]
		public double? InstrumentOffset
		{
			get => this.instrumentOffset;
			set => this.SetValuePersistent(ref this.instrumentOffset, value);
		}

		[ModelProperty(PropertyAlias = "ApSa")]
		public bool? ApplySaunderson
		{
			get => this.applySaunderson;
			set => this.SetValuePersistent(ref this.applySaunderson, value);
		}


		[ModelProperty(PropertyAlias = "SpAdMoEn")]
		public SpectrumAdjustmentModeEnum? SpectrumAdjustmentModeEnum
		{
			get => this.spectrumAdjustmentModeEnum;
			set => this.SetValuePersistent(ref this.spectrumAdjustmentModeEnum, value);
		}

		[Transient(PropertyAlias = "SpAdMo")]
		public SpectrumAdjustmentMode SpectrumAdjustmentMode
		{
			// Setting null clears the stored enum, because value?.ModeEnum yields null.
			get => SpectrumAdjustmentMode.GetFromEnum(this.SpectrumAdjustmentModeEnum);
			set => this.SpectrumAdjustmentModeEnum = value?.ModeEnum;
		}

		[ModelProperty(PropertyAlias = "SuGlSt")]
		public bool? SubtractGlossStd
		{
			get => this.subtractGlossStd;
			set => this.SetValuePersistent(ref this.subtractGlossStd, value);
		}

		[ModelProperty(PropertyAlias = "GlSuSt")]
		public double? GlossSubtractionStd
		{
			get => this.glossSubtractionStd;
			set => this.SetValuePersistent(ref this.glossSubtractionStd, value);
		}

		[ModelProperty(PropertyAlias = "SuGlSa")]
		public bool? SubtractGlossSample
		{
			get => this.subtractGlossSample;
			set => this.SetValuePersistent(ref this.subtractGlossSample, value);
		}

		[ModelProperty(PropertyAlias = "GlSuSa")]
		public double? GlossSubtractionSample
		{
			get => this.glossSubtractionSample;
			set => this.SetValuePersistent(ref this.glossSubtractionSample, value);
		}

		[ModelProperty(PropertyAlias = "FTId")]
		public string FilterTypeId
		{
			get => this.filterTypeId;
			set => this.SetValuePersistent(ref this.filterTypeId, value);
		}

		[ModelProperty(PropertyAlias = "Ap")]
		public string Aperture
		{
			get => this.aperture;
			set => this.SetValuePersistent(ref this.aperture, value);
		}

		[ModelProperty(PropertyAlias = "CuOf")]
		public int? CutOff
		{
			get => this.cutOff;
			set => this.SetValuePersistent(ref this.cutOff, value);
		}

		[Transient(PropertyAlias = "CoQuFiTy")]
		public ColorQualityFilterType ColorQualityFilterType
		{
			// Both accessors go through the IFilterTypePropertyInternals members, which are
			// reached by casting this to that interface.
			get => ((IFilterTypePropertyInternals)this).GetColorQualityFilterType();
			set => ((IFilterTypePropertyInternals)this).SetColorQualityFilterType(value);
		}

		public ColorQualitySpectrumFormat GetFactsSpectrumFormat()
		{
			// Returns a new default max-range format every time, whatever SpectrumFormatEnum
			// holds.
			return ColorQualitySpectrumFormat.NewDefaultMaxRange;
		}

		[ModelProperty(PropertyAlias = "SFEnum")]
		public SpectrumFormatEnum? SpectrumFormatEnum
		{
			get => this.spectrumFormatEnum;
			set => this.SetValuePersistent(ref this.spectrumFormatEnum, value);
		}

		[ModelProperty(PropertyAlias = "BaPa")] 
		public ColorQualityBandpassCorrectedState? BandpassCorrectedState
		{
			get => this.bandpassCorrectedState;
			set => this.SetValue(ref this.bandpassCorrectedState, value);
		}

		public void UncoupleItemsForExport()
		{
		    // Holds no links to records outside the job, so there is nothing to uncouple.
		}

		public void SetTrackingStateToDeleted()
		{
			this.TrackingState = TrackingState.Deleted;
		}

		public void CreateNewGuids(bool setTrackingStateAdded)
		{
			// The cached context is dropped before the Oid changes, so the next attribute access
			// builds a fresh context for this instance.
			this.ClearAttributeContexts();
			// The new Oid comes from the framework's sequential GUID creator.
			this.Oid = Framework.SequentialGuids.SequentialGuidCreator.NewGuid();
			if (setTrackingStateAdded)
			{
				// The tracking state changes to Added only when the caller asks for it. Otherwise
				// it is left as it was.
				this.TrackingState = TrackingState.Added;
			}
		}

		public void ClearAttributeContexts()
		{
			this.attributeContext = null;
		}

		public void TouchAttributeProperties()
		{
			try
			{
				// Reading each property forces the lazy attributes to load and runs both failure
				// counts, which also store their results. Touch receives the values read. If one
				// read throws, the remaining touches are skipped and the error is logged.
				this.Touch(this.Passed);
				this.Touch(this.PassedIndex);
				this.Touch(this.Score);
				this.Touch(this.RightFirstTime);
				this.Touch(this.SetupDowntimeHours);
				this.Touch(this.StrengthRelatedFailures);
				this.Touch(this.NonStrengthRelatedFailures);
			}
			catch (Exception e)
			{
				ServiceLocator.ObjectFactory.Create<IColibriLoggerSingleton>()?.Error(e);
			}
		}
	}
}
