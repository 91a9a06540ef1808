/*
 * Stores one evaluation of a job sequence under a measurement condition: illuminant, observer,
 * specular type, instrument, gloss and spectrum-adjustment settings, each persisted through
 * SetValuePersistent. Passed, PassedIndex, Score and ColorPreview are not kept in fields; they go
 * through lazy attribute wrappers that reach their values via the AttributeContext, which is
 * created on first use and bound to this instance. Condition, limits and the target evaluation are
 * found by walking JobSequence to its ColorQuality and taking the first condition whose
 * FitsEvaluationFilter accepts this evaluation. The methods at the end reset identity, tracking
 * state and the attribute context, and read the wrapped attributes once.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.AttributeImplementation;
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.PassedDecision.JobSequenceEvalAttributes;
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Scoring.JobSeqEvalAttributes;
using Selratia.Domain.Attributes.LazyAccess;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework;
using Selratia.Framework.SequentialGuids;
using Selratia.Produce.Cq.Entities.Common.Enums;
using Selratia.Spectrometer.Abstractions.Constants;
using ColorQualitySpecularTypeEnum = Selratia.Domain.DbEntities.ColorQualityAggregate.Enums.ColorQualitySpecularGeometryType.ColorQualitySpecularTypeEnum;
using SpectrumAdjustmentModeEnum = Selratia.Domain.Constants.SpectrumAdjustmentMode.SpectrumAdjustmentModeEnum;
using SpectrumFormatEnum = Selratia.Domain.DbEntities.ColorQualityAggregate.Enums.ColorQualitySpectrumFormat.SpectrumFormatEnum;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate
{
    public class JobSequenceEvaluation : ModelBase, IEvaluation, IFactsCondition, ISpecularCondition, IFilterTypePropertyInternals, IEvaluationConditionWithConditionOidAndName, IEvaluationCondition, ICloneableDetailEntity, IJobItemStatus, IDeletable, ITouchableAttributes, ILimitProvider
    {
        #region Attributes

        /// <summary>
        /// Passed and PassedIndex share this one wrapper, so both read and write the same compound
        /// attribute; the constructor gives it a callback that marks the entity modified when it is
        /// unchanged, plus a check for the deleted state.
        /// </summary>
        private readonly AttributeLazyCompoundNullableBool<AttrJobSequenceEvalPassed> attributeLazyPassed;
        private readonly AttributeLazyCompoundDouble<AttrJobSeqEvalScore>             attributeLazyScore;
        /// <summary>
        /// Built in the constructor with null in place of the modification callback that the Passed
        /// and Score wrappers receive.
        /// </summary>
        private readonly AttributeLazy<AttrSequenceColorPreview, string>              attributeLazyColorPreview;

        #endregion

        #region Fields

        /// <summary>
        /// Created on demand by the AttributeContext getter and set back to null by
        /// ClearAttributeContexts.
        /// </summary>
        JobSequenceEvaluationAttributeContext attributeContext;
        AbstractJobSequence                   _jobSequence;
        Guid                                  _jobSequenceOid;
        Guid                                  _conditionOid;
        DateTime                              _creationDate;
        StdIlluminantEnum                     _stdIlluminantEnum;
        StdObserverEnum                       _stdObserverEnum;
        ColorQualitySpecularTypeEnum          _specularTypeEnum;
        string                                _geometry;
        string                                _instrumentType;
        string                                _instrumentSerialNumber;
        int?                                  _angleSequence;
        double?                               _instrumentFactor;
        double?                               _instrumentOffset;
        bool?                                 _applySaunderson;

        SpectrumAdjustmentModeEnum? _spectrumAdjustmentModeEnum;
        bool?                       _subtractGlossStd;
        double?                     _glossSubtractionStd;
        bool?                       _subtractGlossSample;
        double?                     _glossSubtractionSample;

        string                  _filterTypeId;
        string                  _aperture;
        int?                    _cutOff;
        SpectrumFormatEnum?     _spectrumFormatEnum;
        ColorQualityBandpassCorrectedState? bandpassCorrectedState;

        #endregion

        #region Properties

        [DoNotSerializeToUi]
        [NotMapped]
        [Transient(PropertyAlias = "AtCo")]
        public JobSequenceEvaluationAttributeContext AttributeContext
        {
            get
            {
                // Lazy creation: the context is only built and bound to this entity with
                // Initialize(this) the first time it is needed, including after
                // ClearAttributeContexts has dropped it.
                if (attributeContext == null)
                {
                    attributeContext = ServiceLocator.ObjectFactory.Create<JobSequenceEvaluationAttributeContext>();
                    attributeContext.Initialize(this);
                }
                return attributeContext;
            }
        }

        /// <summary>
        /// Sets the creation time in UTC and starts Geometry as an empty string rather than null.
        /// </summary>
        [Obsolete("Please use the factory method to create JobSequenceEvaluation objects.")]
        public JobSequenceEvaluation()
        {
            _creationDate = DateTime.UtcNow;
            _geometry = String.Empty;

            // The wrappers receive a lambda rather than the context itself, so no context is built
            // in the constructor, and a context rebuilt after ClearAttributeContexts is picked up
            // on the next access.
            attributeLazyPassed = new AttributeLazyCompoundNullableBool<AttrJobSequenceEvalPassed>(() => AttributeContext, SetToModifiedIfCurrentTrackingStateIsUnchanged, IsModelBaseTrackingStateDeletedFunction);
            attributeLazyScore = new AttributeLazyCompoundDouble<AttrJobSeqEvalScore>(() => AttributeContext, SetToModifiedIfCurrentTrackingStateIsUnchanged, IsModelBaseTrackingStateDeletedFunction);
            attributeLazyColorPreview = new AttributeLazy<AttrSequenceColorPreview, string>(() => AttributeContext, null, IsModelBaseTrackingStateDeletedFunction);

        }

        [DoNotSerializeToUi]
        [ModelProperty(PropertyAlias = "JoSe")]
        public AbstractJobSequence JobSequence
        {
            get => _jobSequence;
            set => SetValuePersistent(ref _jobSequence, value);
        }

        [ModelProperty(PropertyAlias = "JSid")]
        public Guid JobSequenceOid
        {
            get => _jobSequenceOid;
            set => SetValuePersistent(ref _jobSequenceOid, value);
        }

        [DoNotSerializeToUi]
        [Transient(PropertyAlias = "TaSeEv")]
        public JobSequenceEvaluation TargetSequenceEvaluation
        {
            // JobSequence must already be set, since its ColorQuality is read without a null
            // check.
            get
            {
                if (JobSequence.ColorQuality == null)
                {
                    throw new InvalidOperationException("Sequence seems not to be attached to a ColorQuality yet, hence it is not possible to read target information.");
                }

                var targetSequence = JobSequence.ColorQuality.Target;
                // A ColorQuality without a target sequence yields null rather than an error.
                if (targetSequence == null)
                {
                    return null;
                }

                // The first condition of the ColorQuality that accepts this evaluation decides
                // which evaluation of the target sequence is matched.
                var condition = JobSequence.ColorQuality.Conditions.FirstOrDefault(c => c.FitsEvaluationFilter(this));
                // No matching condition is logged with this evaluation's ConditionOid and yields
                // null.
                if (condition == null)
                {
                    ServiceLocator.ObjectFactory.Create<IColibriLoggerSingleton>().ErrorFormat("No condition found for '{0}'.", ConditionOid);
                    return null;
                }

                // The matching evaluation of the target sequence is fetched, or created if the
                // target has none for that condition.
                return targetSequence.GetOrCreateEvaluation(condition, true);
            }
        }

        [ModelProperty(PropertyAlias = "CoId")]
        public Guid ConditionOid
        {
            get => _conditionOid;
            set => SetValuePersistent(ref _conditionOid, value);
        }

        [DoNotSerializeToUi]
        [Transient(PropertyAlias = "DiNa")]
        public string DisplayName
        {
            // Builds "illuminant/observer" from the enum names; the illuminant comes through the
            // EvaluationConditionExtension helper rather than the StdIlluminant property.
            get => $"{EvaluationConditionExtension.StdIlluminant(this).Enum.ToString()}/{StdObserver.Enum.ToString()}";
        }

        [DoNotSerializeToUi]
        [Transient(PropertyAlias = "Co")]
        public JobCondition Condition
        {
            // The null-conditional chain yields null when there is no sequence, no ColorQuality,
            // no conditions or no condition accepting this evaluation.
            get => ColorQuality?.Conditions?.FirstOrDefault(c => c.FitsEvaluationFilter(this));
        }

        [DoNotSerializeToUi]
        [Transient(PropertyAlias = "CoQa")]
        public ColorQuality ColorQuality => JobSequence?.ColorQuality;

        /// <summary>
        /// Returns the first active limit of the matched condition whose AttributeTypeOid equals
        /// the argument, or null if none does; a missing condition throws instead.
        /// </summary>
        public IJobLimit GetLimit(Guid attributeTypeOid)
        {
            var cond = Condition;

            if (cond == null) throw new InvalidOperationException("Limits can only be retrieved if they exist");

            return cond.GetAllAndGroupJobLimits().FirstOrDefault(x => x.AttributeTypeOid == attributeTypeOid && x.Active);
        }


        public IReadOnlyCollection<IJobLimit> GetActiveLimits()
        {
            // Unlike GetLimit, which goes through Condition, ColorQuality is dereferenced directly
            // here, so a missing sequence or ColorQuality surfaces as a NullReferenceException,
            // not the InvalidOperationException below.
            var cond = ColorQuality.Conditions.FirstOrDefault(c => c.FitsEvaluationFilter(this));

            if (cond == null) throw new InvalidOperationException("Limits can only be retrieved if they exist");

            // Only limits whose attribute type is at sequence evaluation level are returned here;
            // as in GetLimit, inactive limits are filtered out.
            return cond.GetAllAndGroupJobLimits()
                .Where(x => x.AttributeType.AttributeLevel == LimitLevelTypeEnum.SequenceEvaluation && x.Active).ToList<AbstractJobLimit>();
        }

        [ModelProperty(PropertyAlias = "CrDa")]
        public DateTime CreationDate
        {
            get => _creationDate;
            set => SetValuePersistent(ref _creationDate, value);
        }

        /// <summary>
        /// Only StdIlluminantEnum is persisted; this property is a transient view of it, and
        /// setting it stores just the enum of the given value.
        /// </summary>
        [DoNotSerializeToUi]
        [Transient(PropertyAlias = "StIl")]
        public StdIlluminant StdIlluminant
        {
            get => StdIlluminant.TryGetFromEnum(StdIlluminantEnum);
            set => StdIlluminantEnum = value.Enum;
        }

        [ModelProperty(PropertyAlias = "StIlEnum")]
        public StdIlluminantEnum StdIlluminantEnum
        {
            get => _stdIlluminantEnum;
            set => SetValuePersistent(ref _stdIlluminantEnum, value);
        }

        /// <summary>
        /// Transient view of StdObserverEnum, which is the persisted value; the setter stores only
        /// the enum.
        /// </summary>
        [Transient(PropertyAlias = "StOb")]
        public StdObserver StdObserver
        {
            get => StdObserver.FromEnum(StdObserverEnum);
            set => StdObserverEnum = value.Enum;
        }

        [DoNotSerializeToUi]
        [ModelProperty(PropertyAlias = "StObEnum")]
        public StdObserverEnum StdObserverEnum
        {
            get => _stdObserverEnum;
            set => SetValuePersistent(ref _stdObserverEnum, value);
        }

        /// <summary>
        /// Converted to and from the persisted SpecularTypeEnum on every access; nothing else is
        /// stored for it.
        /// </summary>
        [Transient(PropertyAlias = "SpTy")]
        public SpecularType SpecularType
        {
            get => SpecularTypeEnum.ToSpecularType();
            set => SpecularTypeEnum = value.ToColorQualitySpecularTypeEnum();
        }

        /// <summary>
        /// Method form of the SpecularType property, returning the same converted value.
        /// </summary>
        public SpecularType GetSpecularType()
        {
            return SpecularType;
        }

        [ModelProperty(PropertyAlias = "Sp")]
        public ColorQualitySpecularTypeEnum SpecularTypeEnum
        {
            get => _specularTypeEnum;
            set => SetValuePersistent(ref _specularTypeEnum, value);
        }

        /// <summary>
        /// Starts as an empty string from the constructor, so it is not null unless set so later.
        /// </summary>
        [ModelProperty(PropertyAlias = "Ge")]
        public string Geometry
        {
            get => _geometry;
            set => SetValuePersistent(ref _geometry, value);
        }

        [ModelProperty(PropertyAlias = "InTy")]
        public string InstrumentTypeId
        {
            get => _instrumentType;
            set => SetValuePersistent(ref _instrumentType, value);
        }

        [ModelProperty(PropertyAlias = "InSeNu")]
        public string InstrumentSerialNumber
        {
            get => _instrumentSerialNumber;
            set => SetValuePersistent(ref _instrumentSerialNumber, value);
        }

        [ModelProperty(PropertyAlias = "An")]
        public int? AngleSequence
        {
            get => _angleSequence;
            set => SetValuePersistent(ref _angleSequence, value);
        }

        [ModelProperty(PropertyAlias = "InFa")]
        public double? InstrumentFactor
        {
            get => _instrumentFactor;
            set => SetValuePersistent(ref _instrumentFactor, value);
        }

        [ModelProperty(PropertyAlias = "InOf")]
        public double? InstrumentOffset
        {
            get => _instrumentOffset;
            set => SetValuePersistent(ref _instrumentOffset, value);
        }

        [ModelProperty(PropertyAlias = "ApSa")]
        public bool? ApplySaunderson
        {
            get => _applySaunderson;
            set => SetValuePersistent(ref _applySaunderson, value);
        }

        [ModelProperty(PropertyAlias = "SpAdMoEn")]
        public SpectrumAdjustmentModeEnum? SpectrumAdjustmentModeEnum
        {
            get => _spectrumAdjustmentModeEnum;
            set => SetValuePersistent(ref _spectrumAdjustmentModeEnum, value);
        }

        /// <summary>
        /// Transient view of the nullable mode enum; assigning null stores a null enum through the
        /// null-conditional access.
        /// </summary>
        [Transient(PropertyAlias = "SpAdMo")]
        public SpectrumAdjustmentMode SpectrumAdjustmentMode
        {
            get => SpectrumAdjustmentMode.GetFromEnum(SpectrumAdjustmentModeEnum);
            set => SpectrumAdjustmentModeEnum = value?.ModeEnum;
        }

        [ModelProperty(PropertyAlias = "SuGlSt")]
        public bool? SubtractGlossStd
        {
            get => _subtractGlossStd;
            set => SetValuePersistent(ref _subtractGlossStd, value);
        }

        [ModelProperty(PropertyAlias = "GlSuSt")]
        public double? GlossSubtractionStd
        {
            get => _glossSubtractionStd;
            set => SetValuePersistent(ref _glossSubtractionStd, value);
        }

        [ModelProperty(PropertyAlias = "SuGlSa")]
        public bool? SubtractGlossSample
        {
            get => _subtractGlossSample;
            set => SetValuePersistent(ref _subtractGlossSample, value);
        }

        [ModelProperty(PropertyAlias = "GlSuSa")]
        public double? GlossSubtractionSample
        {
            get => _glossSubtractionSample;
            set => SetValuePersistent(ref _glossSubtractionSample, value);
        }

        [ModelProperty(PropertyAlias = "FTId")]
        public string FilterTypeId
        {
            get => _filterTypeId;
            set => SetValuePersistent(ref _filterTypeId, value);
        }

        [ModelProperty(PropertyAlias = "Ap")]
        public string Aperture
        {
            get => _aperture;
            set => SetValuePersistent(ref _aperture, value);
        }

        [ModelProperty(PropertyAlias = "CuOf")]
        public int? CutOff
        {
            get => _cutOff;
            set => SetValuePersistent(ref _cutOff, value);
        }

        [Transient(PropertyAlias = "CoQuFiTy")]
        public ColorQualityFilterType ColorQualityFilterType
        {
            // Both accessors call through the IFilterTypePropertyInternals interface, which holds
            // the conversion between this type and the stored FilterTypeId.
            get => ((IFilterTypePropertyInternals)this).GetColorQualityFilterType();
            set => ((IFilterTypePropertyInternals)this).SetColorQualityFilterType(value);
        }


        /// <summary>
        /// Returns Wildcard whatever SpectrumFormatEnum holds.
        /// </summary>
        public ColorQualitySpectrumFormat GetFactsSpectrumFormat()
        {
            return ColorQualitySpectrumFormat.Wildcard;
        }

        [ModelProperty(PropertyAlias = "SFEnum")]
        public SpectrumFormatEnum? SpectrumFormatEnum
        {
            get => _spectrumFormatEnum;
            set => SetValuePersistent(ref _spectrumFormatEnum, value);
        }

        /// <summary>
        /// Unlike the other stored properties, this setter goes through SetValue rather than
        /// SetValuePersistent.
        /// </summary>
        [ModelProperty(PropertyAlias = "BaPa")]
        public ColorQualityBandpassCorrectedState? BandpassCorrectedState
        {
            get => bandpassCorrectedState;
            set => SetValue(ref bandpassCorrectedState, value);
        }

        /// <summary>
        /// Read from and written to the attribute context through the lazy wrapper, not a field of
        /// this entity.
        /// </summary>
        [ModelProperty(PropertyAlias = "Pa")]
        public bool? Passed
        {
            get => attributeLazyPassed.Value;
            set => attributeLazyPassed.Value = value;
        }

        [DoNotSerializeToUi]
        [Transient(PropertyAlias = "PaInd")]
        public int? PassedIndex
        {
            // Same wrapper as Passed, so this index refers to the same compound attribute.
            get => attributeLazyPassed.Index;
            set => attributeLazyPassed.Index = value;
        }

        [ModelProperty(PropertyAlias = "Sc")]
        public double? Score
        {
            // The wrapper holds a plain double: setting null stores NaN, and reading passes the
            // stored value through GetSqlCompatibleValue before it is returned as a nullable
            // double.
            get => attributeLazyScore.Value.GetSqlCompatibleValue();
            set => attributeLazyScore.Value = value ?? double.NaN;
        }

        [Transient(PropertyAlias = "CoPre")]
        public string ColorPreview
        {
            // Goes through the wrapper built without a modification callback.
            get => attributeLazyColorPreview.Value;
            set => attributeLazyColorPreview.Value = value;
        }

        #endregion

        #region Methods

        public void UncoupleItemsForExport()
        {
            // Holds no links to records outside the job, so there is nothing to uncouple.
        }

        /// <summary>
        /// Sets the state directly, whatever it was before.
        /// </summary>
        public void SetTrackingStateToDeleted()
        {
            TrackingState = TrackingState.Deleted;
        }

        /// <summary>
        /// Only this entity's own Oid is replaced; JobSequenceOid and ConditionOid keep their
        /// values. The tracking state becomes Added only when the flag is true, and is otherwise
        /// left as it was.
        /// </summary>
        public void CreateNewGuids(bool setTrackingStateAdded)
        {
            this.Oid = SequentialGuidCreator.NewGuid();

            if (setTrackingStateAdded)
            {
                this.TrackingState = TrackingState.Added;
            }
        }

        /// <summary>
        /// Each wrapped property is read here and handed to Touch, so every attribute-backed value
        /// is requested once through its wrapper and the AttributeContext.
        /// </summary>
        public void TouchAttributeProperties()
        {
            this.Touch(Passed);
            this.Touch(PassedIndex);
            this.Touch(Score);
            this.Touch(ColorPreview);
        }

        /// <summary>
        /// Only the reference is dropped; the wrappers still hold the lambda, so the next wrapped
        /// read or write goes through the getter and creates and initializes a new context.
        /// </summary>
        public void ClearAttributeContexts()
        {
            attributeContext = null;
        }

        #endregion
    }
}
