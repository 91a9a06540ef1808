/*
 * Represents one persisted evaluation of a job measurement under a single illuminant, observer and
 * filter setup, holding both the measurement settings and the computed colour results. Plain
 * settings such as geometry, instrument data and gloss subtraction live in fields written through
 * SetValuePersistent, while results such as Lab values, colour differences, score and pass state
 * are read and written through lazy attribute wrappers backed by one attribute context per
 * instance. Related objects are reached by walking JobMeasurement to its JobSequence and
 * ColorQuality, then picking the first condition whose filter fits this evaluation; that path also
 * yields the target and substrate evaluations and the limits from ColorQualityService.
 * CreateNewGuids, ClearAttributeContexts and SetTrackingStateToDeleted manage identity, cached
 * context and deletion, cascading to the legacy Limits collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.DataAnnotations.Schema;
using Selratia.Domain.Abstractions;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Attributes;
using Selratia.Domain.Attributes.AttributeImplementation;
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.PassedDecision.JobMeasurementEvalAttributes;
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Scoring.MeasEvalAttributes;
using Selratia.Domain.Attributes.AttributeImplementation.Coordinates.LabCh;
using Selratia.Domain.Attributes.AttributeImplementation.Coordinates.RGB;
using Selratia.Domain.Attributes.AttributeImplementation.Differences;
using Selratia.Domain.Attributes.AttributeImplementation.Differences.Cmc;
using Selratia.Domain.Attributes.AttributeImplementation.Differences.E2000;
using Selratia.Domain.Attributes.AttributeImplementation.TransparencyContrastOpacity;
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.LazyAccess;
using Selratia.Domain.Constants;
using Selratia.Domain.Constants.Attributes;
using Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Services.Job;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Selratia.Spectrometer.Abstractions.Constants;
using static Selratia.Domain.Constants.SpectrumAdjustmentMode;
using static Selratia.Domain.DbEntities.ColorQualityAggregate.Enums.ColorQualitySpecularGeometryType;
using static Selratia.Domain.DbEntities.ColorQualityAggregate.Enums.ColorQualitySpectrumFormat;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate;

/// <summary>
/// Entity whose results are held by attribute wrappers rather than plain fields; the wrappers reach
/// their data only through AttributeContext, which is built lazily and can be reset.
/// </summary>
public class JobMeasurementEvaluation : ModelBase,
    IEvaluation, 
    IJobItemStatus,
    IDeletable,
    ITouchableAttributes,
    ILimitProvider
{
    /// <summary>
    /// Resolved once when the type is initialised and shared by every instance.
    /// </summary>
    private static readonly IColibriLogger Log = ObjectFactory.CreateLogger<JobMeasurementEvaluation>();
    /// <summary>
    /// Shared service instance used by GetLimit and GetActiveLimits to load target and job limits;
    /// like Log, it is created once per type, not per evaluation.
    /// </summary>
    private static readonly IColorQualityService ColorQualityService = ObjectFactory.Create<IColorQualityService>();

    /// <summary>
    /// Backs Passed, PassedIndex and PassedColor, so those three properties read and write one
    /// stored state.
    /// </summary>
    readonly AttributeLazyCompoundNullableBool<AttrAllActiveLimitsPassed> attributeLazyAllActiveLimitsPassed;
    /// <summary>
    /// Each wrapper below is tied to one attribute type and fetches or stores its value in
    /// AttributeContext on demand.
    /// </summary>
    readonly AttributeLazyCompoundDouble<AttrMeasEvalScore> attributeLazyMeasEvalScore;
    readonly AttributeLazyCompoundDouble<AttrL> attributeLazyL;
    readonly AttributeLazyCompoundDouble<AttrA> attributeLazyA;
    readonly AttributeLazyCompoundDouble<AttrB> attributeLazyB;
    readonly AttributeLazyCompoundDouble<AttrDeltaE> attributeLazyDeltaE;
    readonly AttributeLazyCompoundDouble<AttrDeltaE2000DeltaE> attributeLazyDeltaE2000DeltaE;
    readonly AttributeLazyCompoundDouble<AttrCmcDeltaE> attributeLazyCmcDeltaE;
    /// <summary>
    /// Plain AttributeLazy wrappers store their value type directly, unlike the compound wrappers
    /// used for the colour values.
    /// </summary>
    readonly AttributeLazy<AttrStandardRgbValueInt, int> attributeLazyStandardRgbValueInt;
    readonly AttributeLazy<AttrStrengthRelated, bool?> attributeLazyStrengthRelated;
    readonly AttributeLazy<AttrColorPreview, string> attributeLazyColorPreview;
    readonly AttributeLazy<AttrStrength, double?> attributeLazyStrength;

    readonly AttributeLazyCompoundDouble<AttrAdjustedDeltaE2000DeltaE> attributeLazyAdjustedDeltaE00;
    readonly AttributeLazyCompoundDouble<AttrAdjustedCmcDeltaE> attributeLazyAdjustedDeltaECmc;
    readonly AttributeLazyCompoundDouble<AttrDeltaL> attributeLazyDeltaL;
    readonly AttributeLazyCompoundDouble<AttrContrast> attributeLazyContrast;
    readonly AttributeLazyCompoundDouble<AttrOpacity> attributeLazyOpacity;

    /// <summary>
    /// Holds a duration and exposes it in hours for TargetDowntimeHours.
    /// </summary>
    readonly AttributeLazyTotalHours<AttrTargetSetupDowntime> attributeLazyTargetSetupDowntime;

    /// <summary>
    /// Cache for AttributeContext; null until first read and reset to null by
    /// ClearAttributeContexts.
    /// </summary>
    private JobMeasEvalAttributeContext attributeContext;

    private JobMeasurement jobMeasurement;
    private Guid jobMeasurementOid;
    private DateTime creationDate;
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
    private SpectrumFormatEnum? spectrumFormatEnum; // nullable only for migration purposes
    private Produce.Cq.Entities.Common.Enums.ColorQualityBandpassCorrectedState? bandpassCorrectedState;
    /// <summary>
    /// Legacy per-evaluation limits; still walked by SetTrackingStateToDeleted and CreateNewGuids.
    /// </summary>
    private ManualTrackingCollection<TargetMeasurementJobLimit> limits;
    /// <summary>
    /// Stored copy of the colour quality id, refreshed from the navigation chain whenever
    /// ColorQualityOid is read.
    /// </summary>
    private Guid? colorQualityOid;
    private Guid conditionOid;

    /// <summary>
    /// Parameterless constructor that fills defaults and wires every attribute wrapper; each
    /// wrapper receives a lambda that reads the AttributeContext property, so the context is
    /// created only when a value is first needed and a fresh one is picked up after
    /// ClearAttributeContexts.
    /// </summary>
    [Obsolete("Please use the factory method to create JobSequenceEvaluation objects.")]
    public JobMeasurementEvaluation()
    {
        // Creation time is recorded in UTC at construction; persisted loads can overwrite it
        // through CreationDate.
        this.creationDate = DateTime.UtcNow;
        // Geometry starts as an empty string rather than null, while the other string settings
        // start as null.
        this.geometry = string.Empty;

        // Starts with an empty collection so Limits is non-null on a new instance.
        this.limits = new ManualTrackingCollection<TargetMeasurementJobLimit>();

        // Every wrapper gets the same three inputs: the context source, the callback that flags
        // the entity as modified when it is still unchanged, and a check for the deleted state.
        this.attributeLazyAllActiveLimitsPassed = new AttributeLazyCompoundNullableBool<AttrAllActiveLimitsPassed>(
            () => AttributeContext,
            this.SetToModifiedIfCurrentTrackingStateIsUnchanged,
            this.IsModelBaseTrackingStateDeletedFunction);

        this.attributeLazyMeasEvalScore = new AttributeLazyCompoundDouble<AttrMeasEvalScore>(
            () => AttributeContext,
            this.SetToModifiedIfCurrentTrackingStateIsUnchanged,
            this.IsModelBaseTrackingStateDeletedFunction);

        this.attributeLazyL = new AttributeLazyCompoundDouble<AttrL>(
            () => AttributeContext,
            this.SetToModifiedIfCurrentTrackingStateIsUnchanged,
            this.IsModelBaseTrackingStateDeletedFunction);

        this.attributeLazyA = new AttributeLazyCompoundDouble<AttrA>(
            () => AttributeContext,
            this.SetToModifiedIfCurrentTrackingStateIsUnchanged,
            this.IsModelBaseTrackingStateDeletedFunction);

        this.attributeLazyB = new AttributeLazyCompoundDouble<AttrB>(
            () => AttributeContext,
            this.SetToModifiedIfCurrentTrackingStateIsUnchanged,
            this.IsModelBaseTrackingStateDeletedFunction);

        this.attributeLazyDeltaE = new AttributeLazyCompoundDouble<AttrDeltaE>(
            () => AttributeContext,
            this.SetToModifiedIfCurrentTrackingStateIsUnchanged,
            this.IsModelBaseTrackingStateDeletedFunction);

        this.attributeLazyDeltaE2000DeltaE = new AttributeLazyCompoundDouble<AttrDeltaE2000DeltaE>(
            () => AttributeContext,
            this.SetToModifiedIfCurrentTrackingStateIsUnchanged,
            this.IsModelBaseTrackingStateDeletedFunction);

        this.attributeLazyCmcDeltaE = new AttributeLazyCompoundDouble<AttrCmcDeltaE>(
            () => AttributeContext,
            this.SetToModifiedIfCurrentTrackingStateIsUnchanged,
            this.IsModelBaseTrackingStateDeletedFunction);

        // modelBaseSetModifiedAction is null, so writing the RGB value never marks the entity as modified. RgbColor
        // is a transient property.
        this.attributeLazyStandardRgbValueInt = new AttributeLazy<AttrStandardRgbValueInt, int>(
            () => AttributeContext,
            modelBaseSetModifiedAction: null,
            this.IsModelBaseTrackingStateDeletedFunction);

        this.attributeLazyStrengthRelated = new AttributeLazy<AttrStrengthRelated, bool?>(
            () => AttributeContext,
            this.SetToModifiedIfCurrentTrackingStateIsUnchanged,
            this.IsModelBaseTrackingStateDeletedFunction);

        this.attributeLazyColorPreview = new AttributeLazy<AttrColorPreview, string>(
            () => AttributeContext,
            this.SetToModifiedIfCurrentTrackingStateIsUnchanged,
            this.IsModelBaseTrackingStateDeletedFunction);

        this.attributeLazyStrength = new AttributeLazy<AttrStrength, double?>(
            () => AttributeContext,
            this.SetToModifiedIfCurrentTrackingStateIsUnchanged,
            this.IsModelBaseTrackingStateDeletedFunction);

        this.attributeLazyAdjustedDeltaE00 = new AttributeLazyCompoundDouble<AttrAdjustedDeltaE2000DeltaE>(
            () => AttributeContext,
            this.SetToModifiedIfCurrentTrackingStateIsUnchanged,
            this.IsModelBaseTrackingStateDeletedFunction);

        this.attributeLazyAdjustedDeltaECmc = new AttributeLazyCompoundDouble<AttrAdjustedCmcDeltaE>(
            () => AttributeContext,
            this.SetToModifiedIfCurrentTrackingStateIsUnchanged,
            this.IsModelBaseTrackingStateDeletedFunction);

        this.attributeLazyDeltaL = new AttributeLazyCompoundDouble<AttrDeltaL>(
            () => AttributeContext,
            this.SetToModifiedIfCurrentTrackingStateIsUnchanged,
            this.IsModelBaseTrackingStateDeletedFunction);

        // Contrast and Opacity are transient properties, so like the RGB value they are built
        // without a modified callback and their writes do not flag the entity as changed.
        this.attributeLazyContrast = new AttributeLazyCompoundDouble<AttrContrast>(
            () => AttributeContext,
            modelBaseSetModifiedAction: null,
            this.IsModelBaseTrackingStateDeletedFunction);

        this.attributeLazyOpacity = new AttributeLazyCompoundDouble<AttrOpacity>(
            () => AttributeContext,
            modelBaseSetModifiedAction: null,
            this.IsModelBaseTrackingStateDeletedFunction);

        // Uses the same modified callback as the persisted results, since TargetDowntimeHours is a
        // model property.
        this.attributeLazyTargetSetupDowntime = new AttributeLazyTotalHours<AttrTargetSetupDowntime>(
            () => AttributeContext,
            this.SetToModifiedIfCurrentTrackingStateIsUnchanged,
            this.IsModelBaseTrackingStateDeletedFunction);
    }

    /// <summary>
    /// Gets the attribute context for the CQ attributes Target level.
    /// </summary>
    [DoNotSerializeToUi]
    [NotMapped]
    [TransientAttribute(PropertyAlias = "AtCo")]
    public JobMeasEvalAttributeContext AttributeContext
    {
        // Creates the context on first access and binds it to this evaluation through Initialize;
        // later reads return the cached instance until ClearAttributeContexts sets it back to
        // null.
        get
        {
            if (this.attributeContext == null)
            {
                this.attributeContext = ObjectFactory.Create<JobMeasEvalAttributeContext>();
                this.attributeContext.Initialize(this);
            }

            return this.attributeContext;
        }
    }

    // typical 1:n with column
    [DoNotSerializeToUi]
    [ReverseNavigationProperty(PropertyAlias = "RaMe")]
    public JobMeasurement JobMeasurement
    {
        get { return this.jobMeasurement; }
        // Sets only the navigation; SetJobMeasurement also copies the oid.
        set { this.SetValue(ref this.jobMeasurement, value, nameof(JobMeasurement)); }
    }

    [ModelProperty(PropertyAlias = "RaMeOid")]
    public Guid JobMeasurementOid
    {
        get { return this.jobMeasurementOid; }
        // Persisted foreign key; it is kept separate from the navigation, so both must be set to
        // stay consistent.
        set { this.SetValuePersistent(ref this.jobMeasurementOid, value, nameof(JobMeasurementOid)); }
    }

    /// <summary>
    /// Referencing the target evaluation.
    /// </summary>
    [DoNotSerializeToUi]
    [TransientAttribute(PropertyAlias = "TaMeEv")]
    public JobMeasurementEvaluation TargetJobMeasurementEvaluation
    {
        // Recomputed on every read: it walks to the target measurement, finds the condition
        // fitting this evaluation and asks that measurement for its evaluation under that
        // condition, which may create one.
        get
        {
            // jobMeasurement is the target jobMeasurement of the sequence and because we create the evaluations for the whole
            // sequence. We don't need to get the source measurement 
            var targetMeasurement = this.JobMeasurement?.TargetMeasurement;

            // A missing measurement or target measurement gives null with a warning rather than an
            // exception.
            if (targetMeasurement == null)
            {
                Log.WarnFormat("Could not find TargetJobMeasurementEvaluation for ID '{0}' on JobMeasurement '({1}).",
                    this.JobMeasurement?.Id, this.JobMeasurement?.Oid);

                return null;
            }

            // The condition lookup below needs the full sequence, colour quality and conditions
            // chain, so any gap there also ends with a warning and null.
            if (targetMeasurement.JobSequence?.ColorQuality?.Conditions == null)
            {
                Log.WarnFormat(
                    "Could not find TargetJobMeasurementEvaluation for ID '{0}' on JobMeasurement '({1}). Due to missing sequence/cq/condition: {2}/{3}/{4}",
                    targetMeasurement.Oid, this.JobMeasurement?.Oid, targetMeasurement.JobSequence?.Oid,
                    targetMeasurement.JobSequence?.ColorQuality?.Oid, targetMeasurement.JobSequence?.ColorQuality?.Conditions?.Count);

                return null;
            }

            // if the IllStd or ObsStd of the evaluation are null or don't have a filterType, it belongs to the first condition
            // the GetOrCreate method will take care of it
            var condition = targetMeasurement.JobSequence?.ColorQuality?.Conditions.FirstOrDefault(q => q.FitsEvaluationFilter(this));

            // Unlike the substrate lookup, no fitting condition here throws, so callers such as
            // GetLimit can see an InvalidOperationException; the message shows ConditionOid even
            // though the match was made by filter.
            if (condition == null)
            {
                throw new InvalidOperationException($"No condition found for '{this.ConditionOid}'.");
            }

            // get for example for DceMeasurement the corresponding DseMeasurement, or in CcmMeasurement's case for example CcmsMeasurement
            return targetMeasurement.GetOrCreateEvaluation(condition);
        }
    }

    /// <summary>
    /// Referencing the substrate evaluation.
    /// </summary>
    [DoNotSerializeToUi]
    [TransientAttribute(PropertyAlias = "TaMeCo")]
    public JobMeasurementEvaluation SubstrateJobMeasurementEvaluation
    {
        get
        {
            // Follows this measurement's own sequence to the colour quality's substrate
            // measurement.
            var sourceJobMeasurement = this.JobMeasurement?.JobSequence?.ColorQuality?.Substrate?.Measurement;
            if (sourceJobMeasurement == null)
            {
                Log.Error("Could not resolve corresponding substrate measurement");
                return null;
            }

            // If the substrate measurement is this evaluation's own measurement, there is no
            // separate substrate evaluation to return.
            if (sourceJobMeasurement == this.JobMeasurement)
            {
                // it's already a JOBSTD (maybe substrateMeasurement or a variant ...)
                // there is no substrate evaluation
                return null;
            }

            // Getting past the null check above means the measurement, sequence and colour quality
            // in this chain are non-null.
            var condition = this.JobMeasurement.JobSequence.ColorQuality.Conditions.FirstOrDefault(c => c.FitsEvaluationFilter(this));
            if (condition == null)
            {
                // Here a missing condition is logged and yields null instead of an exception.
                Log.ErrorFormat("No condition found for '{0}'.", this.ConditionOid);
                return null;
            }

            return sourceJobMeasurement.GetOrCreateEvaluation(condition);
        }
    }

    [ModelProperty(PropertyAlias = "CrDa")]
    public DateTime CreationDate
    {
        get { return this.creationDate; }
        set { this.SetValuePersistent(ref this.creationDate, value, nameof(CreationDate)); }
    }
    
    /// <summary>
    /// Only for legacy services like data conversions etc. Do not use it for your normal
    /// development! This wrapper exists to avoid the use of int.TryParse(xxx) on the enum
    /// type.
    /// </summary>
    [TransientAttribute(PropertyAlias = "StIl")]
    public StdIlluminant StdIlluminant
    {
        // Uses TryGetFromEnum, whereas the observer wrapper below uses FromEnum.
        get { return StdIlluminant.TryGetFromEnum(this.StdIlluminantEnum); }
        // Writing the wrapper only stores its enum, so the persisted value stays in
        // StdIlluminantEnum.
        set { this.StdIlluminantEnum = value.Enum; }
    }

    [ModelProperty(PropertyAlias = "StIlEnum")]
    public StdIlluminantEnum StdIlluminantEnum
    {
        get { return this.stdIlluminantEnum; }
        set { this.SetValuePersistent(ref this.stdIlluminantEnum, value, nameof(StdIlluminantEnum)); }
    }

    /// <summary>
    /// Only for legacy services like data conversions etc. Do not use it for your normal
    /// development! This wrapper exists to avoid the use of int.TryParse(xxx) on the enum
    /// type.
    /// </summary>
    [TransientAttribute(PropertyAlias = "StOb")]
    public StdObserver StdObserver
    {
        // Converts the stored enum into its wrapper object on every read.
        get { return StdObserver.FromEnum(this.StdObserverEnum); }
        set { this.StdObserverEnum = value.Enum; }
    }

    [ModelProperty(PropertyAlias = "StObEnum")]
    public StdObserverEnum StdObserverEnum
    {
        get { return this.stdObserverEnum; }
        set { this.SetValuePersistent(ref this.stdObserverEnum, value, nameof(StdObserverEnum)); }
    }

    /// <summary>
    /// The wrapper property for the SpecularTypeEnum property
    /// </summary>
    [TransientAttribute(PropertyAlias = "SpTy")]
    public SpecularType SpecularType
    {
        // Converts between the persisted ColorQualitySpecularTypeEnum and the SpecularType wrapper
        // in both directions.
        get => this.SpecularTypeEnum.ToSpecularType();
        set => this.SpecularTypeEnum = value.ToColorQualitySpecularTypeEnum();
    }

    /// <summary>
    /// Method form of the SpecularType property, returning the same converted value.
    /// </summary>
    public SpecularType GetSpecularType()
    {
        return this.SpecularType;
    }

    [ModelProperty(PropertyAlias = "SpTyEn")]
    public ColorQualitySpecularTypeEnum SpecularTypeEnum
    {
        get { return this.specularTypeEnum; }
        set { this.SetValuePersistent(ref this.specularTypeEnum, value, nameof(SpecularTypeEnum)); }
    }

    [ModelProperty(PropertyAlias = "Ge")]
    public string Geometry
    {
        get { return this.geometry; }
        set { this.SetValuePersistent(ref this.geometry, value, nameof(Geometry)); }
    }

    [ModelProperty(PropertyAlias = "InTy")]
    public string InstrumentTypeId
    {
        get { return this.instrumentType; }
        set { this.SetValuePersistent(ref this.instrumentType, value, nameof(InstrumentTypeId)); }
    }

    [ModelProperty(PropertyAlias = "InSeNu")]
    public string InstrumentSerialNumber
    {
        get { return this.instrumentSerialNumber; }
        set { this.SetValuePersistent(ref this.instrumentSerialNumber, value, nameof(InstrumentSerialNumber)); }
    }

    [ModelProperty(PropertyAlias = "An")]
    public int? AngleSequence
    {
        get { return this.angleSequence; }
        set { this.SetValuePersistent(ref this.angleSequence, value, nameof(AngleSequence)); }
    }

    [ModelProperty(PropertyAlias = "InFa")]
    public double? InstrumentFactor
    {
        get { return this.instrumentFactor; }
        set { this.SetValuePersistent(ref this.instrumentFactor, value, nameof(InstrumentFactor)); }
    }

    [ModelProperty(PropertyAlias = "InOf")]
    public double? InstrumentOffset
    {
        get { return this.instrumentOffset; }
        set { this.SetValuePersistent(ref this.instrumentOffset, value, nameof(InstrumentOffset)); }
    }

    [ModelProperty(PropertyAlias = "ApSa")]
    public bool? ApplySaunderson
    {
        get { return this.applySaunderson; }
        set { this.SetValuePersistent(ref this.applySaunderson, value, nameof(ApplySaunderson)); }
    }
    
    [ModelProperty(PropertyAlias = "SpAdMoEn")]
    public SpectrumAdjustmentModeEnum? SpectrumAdjustmentModeEnum
    {
        get { return this.spectrumAdjustmentModeEnum; }
        set { this.SetValuePersistent(ref this.spectrumAdjustmentModeEnum, value, nameof(SpectrumAdjustmentModeEnum)); }
    }

    /// <summary>
    /// The wrapper property for the SpectrumAdjustmentModeEnum property
    /// </summary>
    [TransientAttribute(PropertyAlias = "SpAdMo")]
    public SpectrumAdjustmentMode SpectrumAdjustmentMode 
    {
        // The mode object is rebuilt from the nullable enum on each read.
        get => SpectrumAdjustmentMode.GetFromEnum(this.SpectrumAdjustmentModeEnum);
        // Assigning a null mode clears the stored enum to null through the null-conditional
        // access.
        set => this.SpectrumAdjustmentModeEnum = value?.ModeEnum;
    }

    [ModelProperty(PropertyAlias = "SuGlSt")]
    public bool? SubtractGlossStd
    {
        get { return this.subtractGlossStd; }
        set => this.SetValuePersistent(ref this.subtractGlossStd, value, nameof(SubtractGlossStd));
    }

    [ModelProperty(PropertyAlias = "GlSuSt")]
    public double? GlossSubtractionStd
    {
        get { return this.glossSubtractionStd; }
        set => this.SetValuePersistent(ref this.glossSubtractionStd, value, nameof(GlossSubtractionStd));
    }

    [ModelProperty(PropertyAlias = "SuGlSa")]
    public bool? SubtractGlossSample
    {
        get { return this.subtractGlossSample; }
        set => this.SetValuePersistent(ref this.subtractGlossSample, value, nameof(SubtractGlossSample));
    }

    [ModelProperty(PropertyAlias = "GlSuSa")]
    public double? GlossSubtractionSample
    {
        get { return this.glossSubtractionSample; }
        set => this.SetValuePersistent(ref this.glossSubtractionSample, value, nameof(GlossSubtractionSample));
    }

    
    [ModelProperty(PropertyAlias = "FTId")]
    public string FilterTypeId
    {
        get { return this.filterTypeId; }
        set { this.SetValuePersistent(ref this.filterTypeId, value, nameof(FilterTypeId)); }
    }

    [ModelProperty(PropertyAlias = "Ap")]
    public string Aperture
    {
        get { return this.aperture; }
        set { this.SetValuePersistent(ref this.aperture, value, nameof(Aperture)); }
    }

    [ModelProperty(PropertyAlias = "CuOf")]
    public int? CutOff
    {
        get { return this.cutOff; }
        set { this.SetValuePersistent(ref this.cutOff, value, nameof(CutOff)); }
    }

    [TransientAttribute(PropertyAlias = "CoQuFiTy")]
    public ColorQualityFilterType ColorQualityFilterType
    {
        // Both accessors go through the IFilterTypePropertyInternals interface instead of a
        // backing field on this class.
        get { return ((IFilterTypePropertyInternals)this).GetColorQualityFilterType(); }
        set { ((IFilterTypePropertyInternals)this).SetColorQualityFilterType(value); }
    }

    public ColorQualitySpectrumFormat GetFactsSpectrumFormat()
    {
        // Reads the spectrum format from the measurement's data; with no measurement or no data of
        // that type it falls back to Wildcard.
        return this.JobMeasurement?.GetDataAs<AbstractJobMeasurementData>()?.GetFactsSpectrumFormat() ?? ColorQualitySpectrumFormat.Wildcard;
    }

    /// <summary>
    /// Gets or sets the <see cref="SpectrumFormat"/> enumeration.
    /// </summary>
    [ModelProperty(PropertyAlias = "SFEnum")]
    public SpectrumFormatEnum? SpectrumFormatEnum
    {
        get { return this.spectrumFormatEnum; }
        set { this.SetValuePersistent(ref this.spectrumFormatEnum, value, nameof(SpectrumFormatEnum)); }
    }

    /// <summary>
    /// Gets/sets the 'BandpassCorrected' flag.
    /// <remarks>The integer value represents a hexadecimal bitmask flag value.</remarks>
    /// </summary>
    [ModelProperty(PropertyAlias = "BaPa")]
    public Produce.Cq.Entities.Common.Enums.ColorQualityBandpassCorrectedState? BandpassCorrectedState
    {
        get { return this.bandpassCorrectedState; }
        // Written with SetValue and no property name, unlike the SetValuePersistent setters above.
        set => SetValue(ref bandpassCorrectedState, value);
    }

    [ModelProperty(PropertyAlias = "Li")]
    [Obsolete("CQP-321 target limits are now stored on the JobCondition")]
    public ManualTrackingCollection<TargetMeasurementJobLimit> Limits
    {
        get { return this.limits; }
        // Replacing the collection goes through SetValue; elements are otherwise managed by the
        // methods further down.
        set => SetValue(ref limits, value, nameof(Limits));
    }

    /// <summary>
    /// The oid of the color quality the measurement of this evaluation belongs to.
    /// </summary>
    [ModelProperty(PropertyAlias = "QcId")]
    public Guid? ColorQualityOid
    {
        get
        {
            // Reading this property can write it: when the navigation chain gives an id that
            // differs from the stored one, the setter stores the fresh id so the change is tracked
            // like an assignment. With no loaded chain the stored value is returned unchanged.
            var freshCqOid = JobMeasurement?.JobSequence?.ColorQuality?.Oid;
            if (freshCqOid != null && freshCqOid != colorQualityOid)
                ColorQualityOid = freshCqOid; // use the setter here

            return this.colorQualityOid;
        }
        set { this.SetValuePersistent(ref this.colorQualityOid, value, nameof(ColorQualityOid)); }
    }

    [ModelProperty(PropertyAlias = "CoId")]
    public Guid ConditionOid
    {
        // Stored id only; Condition and the lookups in this class find the condition by filter
        // match, not by this id.
        get { return this.conditionOid; }
        set { this.SetValuePersistent(ref this.conditionOid, value, nameof(ConditionOid)); }
    }

    private double[] spectralData;

    /// <summary>
    /// The spectral data appears twice: as this deblobbed array and as SpectralDataEncryptedBlob
    /// below; nothing in this class converts between the two.
    /// </summary>
    [DeblobbedEntity(PropertyAlias = "SpDa")]
    public double[] SpectralData
    {
        get { return this.spectralData; }
        set => SetValue(ref spectralData, value);
    }

    /// <summary>
    /// The name of the JobMeasurementEvaluation is a combination of StdIlluminant and StdObserver.
    /// </summary>
    public string DisplayName
    {
        get
        {
            // Joins the enum member names with a slash, so the illuminant member name appears
            // first and the observer member name second.
            return this.StdIlluminantEnum + "/" + this.StdObserverEnum;
        }
    }

    /// <summary>
    /// Condition for whom the evaluation was / should (e.g. in case of new sequences) be created.
    /// </summary>
    [DoNotSerializeToUi]
    [TransientAttribute(PropertyAlias = "Co")]
    public JobCondition Condition
    {
        // Returns null when the colour quality or its conditions are unavailable, otherwise the
        // first condition whose filter fits this evaluation.
        get
        {
            var cq = this.ColorQuality;
            if (cq == null)
            {
                return null;
            }

            var jobConditions = cq.Conditions;
            if (jobConditions == null)
            {
                return null;
            }

            // returns null if no condition fits the evaluation
            return jobConditions.FirstOrDefault(c => c.FitsEvaluationFilter(this));
        }
    }

    [BlobbedEntity(PropertyAlias = "SpBl")]
    public string SpectralDataEncryptedBlob
    {
        get { return this.spectralDataEncryptedBlob; }
        set { this.SetValuePersistent(ref this.spectralDataEncryptedBlob, value, nameof(SpectralDataEncryptedBlob)); }
    }
    private string spectralDataEncryptedBlob;

    [DeblobbedEntity(PropertyAlias = "ObSp")]
    public double[] OverblackSpectralData
    {
        get { return this.overblackSpectralData; }
        set => SetValue(ref overblackSpectralData, value);
    }
    private double[] overblackSpectralData;

    /// <summary>
    /// Blob counterpart of OverblackSpectralData, persisted with SetValuePersistent while the array
    /// side uses SetValue.
    /// </summary>
    [BlobbedEntity(PropertyAlias = "ObSpBl")]
    public string OverblackSpectralDataEncryptedBlob
    {
        get { return this.overblackSpectralDataEncryptedBlob; }
        set { this.SetValuePersistent(ref this.overblackSpectralDataEncryptedBlob, value, nameof(OverblackSpectralDataEncryptedBlob)); }
    }
    private string overblackSpectralDataEncryptedBlob;

    /// <summary>
    /// It can be used to get the ColorQuality even if it was not loaded, because the JobsequenceEvaluation
    /// will be loaded without JobSequence JOIN.
    /// </summary>
    [DoNotSerializeToUi]
    [TransientAttribute(PropertyAlias = "CoQa")]
    public ColorQuality ColorQuality => this.JobMeasurement?.JobSequence?.ColorQuality ?? this.JobMeasurement?.JobSubstrate?.TransientColorQuality;

    /// <summary>
    /// Returns if the evaluation is a target evaluation.
    /// </summary>
    [TransientAttribute(PropertyAlias = "IsTa")]
    public bool IsTarget => this.JobMeasurement != null && this.ColorQuality != null && this.JobMeasurement.JobSequence == this.ColorQuality.Target;

    /// <summary>
    /// Finds the limit for one attribute type: it resolves the fitting condition, loads target and
    /// job limits for the target measurement (or this measurement when no target evaluation
    /// resolves), then keeps the first matching limit that passes the group check.
    /// </summary>
    public IJobLimit GetLimit(Guid attributeTypeOid)
    {
        // Reads ColorQuality and its Conditions directly, so both must be available when this is
        // called.
        var condition = this.ColorQuality.Conditions.FirstOrDefault(c => c.FitsEvaluationFilter(this));
        if (condition == null)
        {
            // No fitting condition means no limit; the caller gets null, with only a debug
            // message.
            Log.DebugFormat("No condition for evaluation filter '{0}'.", this.EvaluationDisplayString());
            return null;
        }

        List<IJobLimit> limits;
        // TargetJobMeasurementEvaluation is a computed getter, so it is resolved twice here and
        // may throw when no condition fits.
        if (this.TargetJobMeasurementEvaluation != null)
            limits = ColorQualityService.GetTargetAndJobLimits(this.ColorQuality.Settings.TemplateData.GetLimitPreference(), condition, this.TargetJobMeasurementEvaluation.JobMeasurement);
        else // this is a target evaluation
            limits = ColorQualityService.GetTargetAndJobLimits(this.ColorQuality.Settings.TemplateData.GetLimitPreference(), condition, this.JobMeasurement);

        // filter irrelevant limits
        return limits.FirstOrDefault(x =>
        {
            // Limits for other attribute types are skipped first.
            if (x.AttributeTypeOid != attributeTypeOid)
                return false;

            // A JobLimit with a group other than All or Targets only applies when the
            // measurement's CMYK print metadata says it fits that group; limits with no group, All
            // or Targets pass straight through.
            if (x is JobLimit limit && limit.GroupType != null && limit.GroupType != JobLimitGroupType.All &&
                limit.GroupType != JobLimitGroupType.Targets)
            {
                // Reads the backing field directly rather than the JobMeasurement property; both
                // refer to the same object.
                var printEntity = this.jobMeasurement.GetMetaDataAs<JobMeasurementMetaDataCmykPrint>();
                if (printEntity == null)
                {
                    // Without print metadata the group cannot be checked, so the limit is excluded
                    // and an error is logged.
                    Log.ErrorFormat("GroupType of limit has a value but we have no {0} entity. Cannot determine if limit should apply.", nameof(JobMeasurementMetaDataCmykPrint));
                    return false;
                }
                return printEntity.FitsGroup(limit.GroupType!);
            }

            return true;
        });
    }

    /// <summary>
    /// Returns every active limit whose attribute type belongs to the JobMeasurementEvaluation
    /// level, loaded from the target measurement when a target evaluation resolves and from this
    /// measurement otherwise.
    /// </summary>
    public IReadOnlyCollection<IJobLimit> GetActiveLimits()
    {
        // Unlike GetLimit, there is no early return here; the result of this lookup is passed on
        // to the service as is.
        var condition = this.ColorQuality.Conditions.FirstOrDefault(c => c.FitsEvaluationFilter(this));

        // filter irrelevant limits
        return ColorQualityService
            .GetTargetAndJobLimits(this.ColorQuality.Settings.TemplateData.GetLimitPreference(), condition, this.TargetJobMeasurementEvaluation?.JobMeasurement ?? this.JobMeasurement).Where(i =>
                i.Active && AttributeType.GetAttributeType(i.AttributeTypeOid).AttributeLevel == LimitLevelTypeEnum.JobMeasurementEvaluation).ToList();
    }

    [ModelProperty(PropertyAlias = "SeId")]
    public Guid? SequenceOid
    {
        get
        {
            // Derived from the current measurement on every read; it is null when no measurement
            // is attached.
            return this.JobMeasurement?.JobSequenceOid;
        }

        // Assignments are accepted and ignored, so a loaded value never replaces the derived one.
        protected set
        {
        }
    }

    [ModelProperty(PropertyAlias = "Pa")]
    public bool? Passed
    {
        // Pass state of all active limits, stored in the same wrapper that supplies PassedIndex
        // and PassedColor.
        get { return this.attributeLazyAllActiveLimitsPassed.Value; }
        set { this.attributeLazyAllActiveLimitsPassed.Value = value; }
    }

    /// <summary>
    /// Returns a 100 base compound score.
    /// </summary>
    [ModelProperty(PropertyAlias = "Sc")]
    public double? Score
    {
        get { return this.attributeLazyMeasEvalScore.Value.GetSqlCompatibleValue(); }
        // A null score is stored as NaN, whereas the colour properties below store null as 0.0;
        // assigning null to Score and to CieL stores NaN and 0.0 respectively.
        set { this.attributeLazyMeasEvalScore.Value = value ?? double.NaN; }
    }

    [ModelProperty(PropertyAlias = "CieL")]
    public double? CieL
    {
        get { return this.attributeLazyL.Value.GetSqlCompatibleValue(); }
        // All nullable double results use this pattern: the getter converts the stored double with
        // GetSqlCompatibleValue, and the setter maps null to the default 0.0.
        set { this.attributeLazyL.Value = value ?? default; }
    }

    [ModelProperty(PropertyAlias = "CieA")]
    public double? CieA
    {
        get { return this.attributeLazyA.Value.GetSqlCompatibleValue(); }
        set { this.attributeLazyA.Value = value ?? default; }
    }

    [ModelProperty(PropertyAlias = "CieB")]
    public double? CieB
    {
        get { return this.attributeLazyB.Value.GetSqlCompatibleValue(); }
        set { this.attributeLazyB.Value = value ?? default; }
    }

    [ModelProperty(PropertyAlias = "DeE")]
    public double? DeltaE
    {
        get { return this.attributeLazyDeltaE.Value.GetSqlCompatibleValue(); }
        set { this.attributeLazyDeltaE.Value = value ?? default; }
    }

    [ModelProperty(PropertyAlias = "DeE00")]
    public double? DeltaE00
    {
        get { return this.attributeLazyDeltaE2000DeltaE.Value.GetSqlCompatibleValue(); }
        set { this.attributeLazyDeltaE2000DeltaE.Value = value ?? default; }
    }

    [ModelProperty(PropertyAlias = "DeltaEcmc")]
    public double? DeltaECmc
    {
        get { return this.attributeLazyCmcDeltaE.Value.GetSqlCompatibleValue(); }
        set { this.attributeLazyCmcDeltaE.Value = value ?? default; }
    }

    [TransientAttribute(PropertyAlias = "RgbColor")]
    public int RgbColor
    {
        // Any exception while reading the RGB value is logged and turned into 0, so callers never
        // see a failure from this getter.
        get
        {
            try
            {
                return this.attributeLazyStandardRgbValueInt.Value;
            }
            catch (Exception e)
            {
                Log.Error("get_RgbColor exception -> null", e);
                return 0;
            }
        }
        // Writes go through the wrapper built without a modified callback, so this property is not
        // tracked as a change.
        set { this.attributeLazyStandardRgbValueInt.Value = value; }
    }

    [ModelProperty(PropertyAlias = "StrRel")]
    public bool? StrengthRelated
    {
        // Exceptions from the attribute read are logged and reported as null, meaning not known.
        get
        {
            try
            {
                return this.attributeLazyStrengthRelated.Value;
            }
            catch (Exception e)
            {
                Log.Error("get_StrengthRelated exception -> null", e);
                return null;
            }
        }
        set { this.attributeLazyStrengthRelated.Value = value; }
    }

    [ModelProperty(PropertyAlias = "CoPre")]
    public string ColorPreview
    {
        // Unlike the surrounding getters, this one has no exception handling.
        get { return this.attributeLazyColorPreview.Value; }
        set { this.attributeLazyColorPreview.Value = value; }
    }

    /// <summary>
    /// Gets and sets the <see cref="Domain.Colors.ColorQuality.ColorQualityMeasEvalAttributes.AttrAllActiveLimitsPassedStatus"/>.
    /// </summary>
    [ModelProperty(PropertyAlias = "PaInd")]
    public int? PassedIndex
    {
        // Index of the pass state kept by the same wrapper as Passed; setting it changes that
        // shared state.
        get { return this.attributeLazyAllActiveLimitsPassed.Index; }
        set { this.attributeLazyAllActiveLimitsPassed.Index = value; }
    }

    /// <summary>
    /// Gets the web color string converted by the <see cref="Color"/> property.
    /// </summary>
    [TransientAttribute(PropertyAlias = "PaCo")]
    public string PassedColor
    {
        // Read-only colour string taken from the shared pass-state wrapper.
        get { return this.attributeLazyAllActiveLimitsPassed.Color; }
    }

    [ModelProperty(PropertyAlias = "Stre")]
    public double? Strength
    {
        get { return this.attributeLazyStrength.Value.GetSqlCompatibleValue(); }
        set { this.attributeLazyStrength.Value = value ?? default; }
    }

    [ModelProperty(PropertyAlias = "ADE00")]
    public double? AdjustedDeltaE00
    {
        // Adjusted colour differences follow the same null-to-0.0 rule as the plain ones.
        get { return this.attributeLazyAdjustedDeltaE00.Value.GetSqlCompatibleValue(); }
        set { this.attributeLazyAdjustedDeltaE00.Value = value ?? default; }
    }

    [ModelProperty(PropertyAlias = "ADECmc")]
    public double? AdjustedDeltaECmc
    {
        get { return this.attributeLazyAdjustedDeltaECmc.Value.GetSqlCompatibleValue(); }
        set { this.attributeLazyAdjustedDeltaECmc.Value = value ?? default; }
    }

    [ModelProperty(PropertyAlias = "DL")]
    public double? DeltaL
    {
        get { return this.attributeLazyDeltaL.Value.GetSqlCompatibleValue(); }
        set { this.attributeLazyDeltaL.Value = value ?? default; }
    }

    [TransientAttribute(PropertyAlias = "Co")]
    public double? Contrast
    {
        // Contrast and Opacity are transient and their wrappers skip the modified callback, so
        // assigning them does not flag the entity.
        get { return this.attributeLazyContrast.Value.GetSqlCompatibleValue(); }
        set { this.attributeLazyContrast.Value = value ?? default; }
    }

    [TransientAttribute(PropertyAlias = "Op")]
    public double? Opacity
    {
        get { return this.attributeLazyOpacity.Value.GetSqlCompatibleValue(); }
        set { this.attributeLazyOpacity.Value = value ?? default; }
    }

    [ModelProperty(PropertyAlias = "TaDoTi")]
    public double? TargetDowntimeHours
    {
        // Reads the stored duration in hours and gives null when no duration is stored.
        get { return this.attributeLazyTargetSetupDowntime.Value?.TotalHours; }
        // Writes the hours value straight into the wrapper, which holds the duration.
        set { this.attributeLazyTargetSetupDowntime.TotalHours = value; }
    }

    #region Methods

    /// <summary>
    /// Keeps navigation and foreign key together; passing null clears the navigation but leaves the
    /// previous JobMeasurementOid in place.
    /// </summary>
    public void SetJobMeasurement(JobMeasurement newJobMeasurement)
    {
        this.JobMeasurement = newJobMeasurement;
        if (newJobMeasurement != null) this.JobMeasurementOid = newJobMeasurement.Oid;
    }

    /// <summary>
    /// Sets the <see cref="TrackingState"/> of the <see cref="JobMeasurementEvaluation"/> and the <see cref="JobMeasurementEvaluation.Limits"/> to <see cref="Selratia.Domain.Abstractions.Tracking.TrackingState.Deleted"/>.
    /// </summary>
    public void SetTrackingStateToDeleted()
    {
        // Marks this entity first, then cascades the deleted state to every legacy limit; a null
        // Limits collection ends the cascade early.
        this.TrackingState = TrackingState.Deleted;

        if (this.Limits == null)
            return;

        foreach (var limit in Limits)
        {
            limit.SetTrackingStateToDeleted();
        }
    }

    /// <summary>
    /// Call this method for predefined measurements and evaluations (eg: sequence) if you want to copy then to other cqs 
    /// 
    /// New in CQP-405: You do not need to call de- and re-measure after edits to the condition. If you do not, the existing evaluations will be edited, instead of
    /// saving a copy
    /// </summary>
    /// <param name="setTrackingStateAdded">True if the tracking state of this object should be set to TrackingState.Added</param>
    public void CreateNewGuids(bool setTrackingStateAdded)
    {
        // The context is cleared first so that attribute values are rebuilt against this object's
        // new identity on next access.
        this.ClearAttributeContexts();

        // A sequential GUID replaces the old id, so this instance becomes a new entity rather than
        // an edit of the old one.
        this.Oid = Framework.SequentialGuids.SequentialGuidCreator.NewGuid();

        if (this.Limits != null)
        {
            // Each limit is re-pointed at this evaluation before it gets its own new GUIDs, so the
            // copied limits belong to the copied evaluation.
            foreach (var postMeasurement in this.Limits)
            {
                postMeasurement.SetMeasurementEvaluation(this);
                postMeasurement.CreateNewGuids(setTrackingStateAdded);
            }
        }
        
        
        // Only when requested is the tracking state set to Added; otherwise the current state is
        // kept.
        if (setTrackingStateAdded)
            this.TrackingState = TrackingState.Added;
    }

    /// <summary>
    /// Part of the export contract; this type has nothing to uncouple.
    /// </summary>
    public void UncoupleItemsForExport()
    {
        // This is empty, because pairs are cleaned while creating new ones
    }
    
    /// <summary>
    /// After this, the next read of AttributeContext creates and initialises a new context, and all
    /// attribute wrappers use it.
    /// </summary>
    public void ClearAttributeContexts()
    {
        // We reset the CQ attribute context.
        this.attributeContext = null;
    }

    /// <summary>
    /// Reads every attribute-backed property, transient ones included, and hands each value to
    /// Touch; each read goes through its getter, which is what pulls the value from the attribute
    /// context.
    /// </summary>
    public void TouchAttributeProperties()
    {
        // Passed and PassedIndex share one wrapper, so both reads below go to the same stored
        // state.
        this.Touch(Passed);
        this.Touch(Score);
        this.Touch(CieL);
        this.Touch(CieA);
        this.Touch(CieB);
        this.Touch(DeltaE);
        this.Touch(DeltaE00);
        this.Touch(DeltaECmc);
        this.Touch(StrengthRelated);
        this.Touch(ColorPreview);
        this.Touch(PassedIndex);
        this.Touch(Strength);
        this.Touch(AdjustedDeltaE00);
        this.Touch(AdjustedDeltaECmc);
        this.Touch(DeltaL);
        // RgbColor, Opacity and Contrast are read as well, even though they are not persisted.
        this.Touch(RgbColor);
        this.Touch(Opacity);
        this.Touch(Contrast);
        this.Touch(TargetDowntimeHours);
    }

    #endregion Methods
}
