/*
 * Holds one colour-quality job as an aggregate root: its scalar fields, a target, an optional
 * substrate, ordered job sequences, conditions, job-level evaluations and properties. Scalar
 * setters go through SetValuePersistent or SetValue, and the child lists are
 * ManualTrackingCollections that keep a separate list of deleted entries. Pass state and score are
 * computed on demand by two lazy attribute wrappers over a shared AttributeContext, and each read
 * copies the result into stored mirror fields. Evaluations exist for every condition at each level
 * (job, target, sequences, their measurements, substrate measurement), and adding conditions or
 * sequences creates or marks them dirty. Persistence uses AddDeletedItems before a save and
 * ClearAllDeletedItemsAfterSuccessfulSave afterwards; CreateNewGuids re-keys the whole graph and
 * remaps condition references.
 */
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.ExecutionContexts;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Attributes;
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.PassedDecision.JobAttributes;
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Scoring.JobAttributes;
using Selratia.Domain.Attributes.LazyAccess;
using Selratia.Domain.BlobMigration;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate;
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.DomainMethods.ColorQualityAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Events;
using Selratia.Domain.Exceptions;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Domain.Tracking;
using Selratia.Framework;
using Selratia.Framework.Architecture;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Framework.SequentialGuids;
using Selratia.Framework.Synchronization;
using Newtonsoft.Json;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Security.Claims;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate;

[UseBlobMigrator(typeof(ColorQualityBlobMigrator), ConstBlobVersion)]
public partial class ColorQuality : ModelBase, ITimeStamp, IDeletable, IEntityWithCustomPropertyRelation, IClipboardPasteableWithCustomProperties,
                            INameableWithParentFolderOid, ICloneableEntity, IModificationDate, IClipboardPasteableWithPropertiesToDetach,
                            IDeletableRootEntity, IHasConvenienceProperties, ITouchableAttributes, IRoot, IPreviewColorQuality,
                            IEntityWithColorPreview, IHasCustomPropertiesAsReadOnly, IHasCustomPropertiesAsReadWrite
{
    /// <summary>
    /// Passed to the UseBlobMigrator attribute above and copied into BlobVersion by the
    /// constructor, so every newly built instance reports this blob format.
    /// </summary>
    public const int ConstBlobVersion = 1;
    /// <summary>
    /// These static readonly dependencies are resolved once, when the type is initialized, and
    /// every instance shares them; the loggers and factories below all come from this one object
    /// factory.
    /// </summary>
    private static readonly IObjectFactory Factory = Selratia.Domain.Abstractions.Factory.ServiceLocator.ObjectFactory;
    private static readonly IColibriLogger Log = Factory.CreateLogger<ColorQuality>();
    private static readonly IJobEvaluationFactory JobEvaluationFactory = Factory.Create<IJobEvaluationFactory>();
    private static readonly IJobLimitFactory JobLimitFactory = Factory.Create<IJobLimitFactory>();

    /// <summary>
    /// Taken by AddOrReplaceNewSequence so that two callers on the same instance cannot interleave
    /// sequence numbering with list edits.
    /// </summary>
    private readonly LockObject measurementSequenceLock;
    /// <summary>
    /// Supplies the token for the blocking template lookup in TryGetTemplateNameIfRequired; only
    /// CancelAndDisposeTokenSource cancels it and sets it to null.
    /// </summary>
    private CancellationTokenSource cancellationTokenSource;


    /// <summary>
    /// Lazy wrappers that compute pass state and score from AttributeContext when first read; each
    /// one receives callbacks that mark this entity modified and report whether it is deleted.
    /// </summary>
    private readonly AttributeLazyCompoundNullableBool<AttrJobPassed> attributeLazyPassed;
    private readonly AttributeLazyCompoundDouble<AttrJobScore> attributeLazyScore;

    #region Serializable Properties

    #region General

    private string name;
    private string memo;
    private string businessId;
    private string colorPreview;
    private bool isTemplate;
    private bool isReadyForProduction;
    /// <summary>
    /// These five fields store the last pass, status, score, index and colour values copied out of
    /// the lazy wrappers; they also seed the wrappers before their first computation.
    /// </summary>
    private bool? passed;
    private string status;
    private double? score;
    private int? passedIndex;
    private string passedColor;
    private JobTypeEnum jobTypeEnum;
    private AssessmentGroupTypeEnum assessmentGroupTypeEnum;
    private JobStatusTypeEnum currentStatusType;
    private DateTime creationDate;
    private DateTime? modificationDate;
    private string colibriUser;
    private Guid colibriUserOid;
    private Guid? classicDesignOid;
    private ColorQualityAttributeContext attributeContext;
    #endregion

    #region TimeStamp
    /// <summary>
    /// Backs TimeStamp, which carries the DataAnnotations Timestamp attribute and therefore acts as
    /// the row version for optimistic concurrency.
    /// </summary>
    private byte[] timeStamp;
    #endregion

    #region FolderInfo
    private Guid? colorQualityTemplateOid;
    private Guid? folderOid;
    private string folderPath;
    private Guid? colorQualityReportTemplateOid;
    private string colorQualityReportTemplatePath;
    #endregion

    #region Settings

    private JobSettings jobSettings;
    #endregion

    #region Sequences

    /// <summary>
    /// Sequence numbers handed out by AddOrReplaceNewSequence are one above this value, so appended
    /// sequences keep getting higher numbers even after earlier ones are removed.
    /// </summary>
    private ManualTrackingCollection<JobSequence> jobSequences;
    private int lastSequenceNumber;
    #endregion

    #region Target

    private JobTarget jobTarget;
    /// <summary>
    /// Oids of targets that SetTarget replaced; the set is emptied by
    /// ClearAllDeletedItemsAfterSuccessfulSave.
    /// </summary>
    private HashSet<Guid> previousJobTargets;
    private Guid? targetOid;
    #endregion

    #region Substrate
    private JobSubstrate jobSubstrate;
    private Guid? substrateOid;
    #endregion

    #region Other
    private ManualTrackingCollection<Property> properties;
    private List<ColorQualityDomainCustomProperty> domainCustomProperties;
    private ManualTrackingCollection<JobCondition> conditions;
    /// <summary>
    /// May be filled without the setter by TryEnsureHasDefaultCondition, which takes the first
    /// condition's oid when none is set.
    /// </summary>
    private Guid? defaultConditionOid;
    private ManualTrackingCollection<JobEvaluation> jobEvaluations;
    #endregion

    #endregion

    /// <summary>
    /// Same shape as the lambdas given to TryFixEvaluation in CreateNewGuids: no arguments,
    /// returning the exception for a condition oid that could not be remapped.
    /// </summary>
    private delegate Exception HandleOldConditionNotFound();

    #region DisposedLogic

    /// <summary>
    /// Runs when the garbage collector finalizes the instance and releases the token source used by
    /// the template lookup.
    /// </summary>
    ~ColorQuality()
    {
        CancelAndDisposeTokenSource();
    }

    /// <summary>
    /// Cancels the source if it is not yet cancelled, disposes it and drops the reference. With a
    /// null source, false == null is false, so Cancel is skipped and Dispose is skipped by the
    /// null-conditional. Exceptions are swallowed because this also runs from the finalizer.
    /// </summary>
    private void CancelAndDisposeTokenSource()
    {
        try
        {
            if (false == cancellationTokenSource?.IsCancellationRequested)
            {
                cancellationTokenSource?.Cancel();
            }

            cancellationTokenSource?.Dispose();
        }
        catch (Exception)
        {
            // cant do much...
        }

        // Setting the field to null makes a second call do nothing.
        cancellationTokenSource = null;
    }

    #endregion

    #region Constructor

    /// <summary>
    /// The constructor sets every string to empty, both dates to the current UTC time and every
    /// collection to empty, and stamps the current blob version.
    /// </summary>
    [Obsolete("Please use the IColorQualityFactory for this!")]
    public ColorQuality()
    {
        measurementSequenceLock = new LockObject();

        cancellationTokenSource = new CancellationTokenSource();

        name = string.Empty;
        memo = string.Empty;
        businessId = string.Empty;
        colorPreview = string.Empty;
        creationDate = DateTime.UtcNow;
        modificationDate = DateTime.UtcNow;

        BlobVersion = ConstBlobVersion;

        jobSequences = [];
        previousJobTargets = [];
        properties = [];
        domainCustomProperties = [];
        conditions = [];
        jobEvaluations = [];

        // The context is passed as a lambda, so AttributeContext is created only when a value is
        // first computed and not while the object is being constructed.
        attributeLazyPassed = new AttributeLazyCompoundNullableBool<AttrJobPassed>(() => AttributeContext,
                                                                                         SetToModifiedIfCurrentTrackingStateIsUnchanged,
                                                                                         IsModelBaseTrackingStateDeletedFunction);

        attributeLazyScore = new AttributeLazyCompoundDouble<AttrJobScore>(() => AttributeContext,
                                                                                 SetToModifiedIfCurrentTrackingStateIsUnchanged,
                                                                                 IsModelBaseTrackingStateDeletedFunction);
    }

    #endregion

    /// <summary>
    /// Explicit interface member; it returns the same value as the public ColorPreview property.
    /// </summary>
    string IEntityWithColorPreview.GetColorPreview()
    {
        return ColorPreview;
    }

    #region General

    /// <summary>
    /// Like the other persisted scalars, Name is written through SetValuePersistent with its own
    /// property name, while the result mirrors further down use plain SetValue.
    /// </summary>
    [ModelProperty(PropertyAlias = "Na")]
    public string Name
    {
        get => name;

        set => SetValuePersistent(ref name, value, nameof(Name));
    }

    [ModelProperty(PropertyAlias = "Me")]
    public string Memo
    {
        get => memo;

        set => SetValuePersistent(ref memo, value, nameof(Memo));
    }

    [ModelProperty(PropertyAlias = "BuId")]
    public string BusinessId
    {
        get => businessId;

        set => SetValuePersistent(ref businessId, value, nameof(BusinessId));
    }

    [ModelProperty(PropertyAlias = "CoPr")]
    public string ColorPreview
    {
        get => colorPreview;

        set => SetValuePersistent(ref colorPreview, value, nameof(ColorPreview));
    }

    [ModelProperty(PropertyAlias = "IsTe")]
    public bool IsTemplate
    {
        get => isTemplate;

        set => SetValuePersistent(ref isTemplate, value, nameof(IsTemplate));
    }

    /// <summary>
    /// True only for the single record whose Oid equals the fixed default-template oid, whatever
    /// IsTemplate holds.
    /// </summary>
    public bool IsDefaultTemplate => Oid == DEFAULT_ITEMS.DefaultColorQualityTemplateOid;

    [ModelProperty(PropertyAlias = "IsReFoPr")]
    public bool IsReadyForProduction
    {
        get => isReadyForProduction;

        // The setter is private, so only code of this class can change readiness.
        private set => SetValuePersistent(ref isReadyForProduction, value, nameof(IsReadyForProduction));
    }

    [ModelProperty(PropertyAlias = "Pa")]
    public bool? Passed
    {
        get => passed;
        // Passed and the four properties after it are stored mirrors of calculated results; the
        // Calculated* getters overwrite them on every read.
        set => SetValue(ref passed, value);
    }

    [ModelProperty(PropertyAlias = "Sta")]
    public string Status
    {
        get => status;

        set => SetValue(ref status, value);
    }

    [ModelProperty(PropertyAlias = "Sc")]
    public double? Score
    {
        get => score;

        set => SetValue(ref score, value);
    }

    [ModelProperty(PropertyAlias = "PaInd")]
    public int? PassedIndex
    {
        get => passedIndex;

        set => SetValue(ref passedIndex, value);
    }

    [ModelProperty(PropertyAlias = "PaC")]
    public string PassedColor
    {
        get => passedColor;

        set => SetValue(ref passedColor, value);
    }

    /// <summary>
    /// The getter seeds the lazy wrapper from the stored fields on first use, reads its value,
    /// writes it back into Passed and returns it. Any exception is logged and returns null, so
    /// callers never see it throw.
    /// </summary>
    [TransientAttribute(PropertyAlias = "CPa")]
    [DoNotSerializeToUi]
    public bool? CalculatedPassed
    {
        get
        {
            try
            {
                TryInitPassedAttributeLazy();

                bool? result = attributeLazyPassed.Value;
                Passed = result;

                return result;
            }
            catch (Exception ex)
            {
                Log?.Error(ex);
                return null;
            }
        }

        // The setter writes the stored mirror and the lazy wrapper, so both agree until the next
        // computation.
        set
        {
            bool? nullableValue = value;
            Passed = nullableValue;
            attributeLazyPassed.Value = nullableValue;
        }
    }

    [TransientAttribute(PropertyAlias = "CSta")]
    [DoNotSerializeToUi]
    public string CalculatedStatus
    {
        get
        {
            try
            {
                TryInitPassedAttributeLazy();

                // Status text comes from the same passed wrapper, as its Result part, not from a
                // separate attribute.
                string result = attributeLazyPassed.Result;
                Status = result;

                return result;
            }
            catch (Exception ex)
            {
                Log?.Error(ex);
                return null;
            }
        }

        set
        {
            Status = value;
            attributeLazyPassed.Result = value;
        }
    }

    /// <summary>
    /// The score wrapper has its own seeding: a stored null Score becomes double.NaN before the
    /// first computation, and the result is passed through GetSqlCompatibleValue before it is
    /// mirrored into Score.
    /// </summary>
    [Selratia.Domain.Abstractions.TransientAttribute(PropertyAlias = "CSc")]
    [DoNotSerializeToUi]
    public double? CalculatedScore
    {
        get
        {
            try
            {
                if (!attributeLazyScore.IsInitialized)
                {
                    attributeLazyScore.Value = Score ?? double.NaN;
                }

                double? result =
                    attributeLazyScore.Value
                                      .GetSqlCompatibleValue(); // rounding value to make sure its sql database / application cac level independent
                Score = result;

                return result;
            }
            catch (Exception ex)
            {
                Log?.Error(ex);
                return null;
            }
        }

        // A null value becomes NaN, which goes into both the wrapper and Score, so assigning null
        // leaves Score holding NaN rather than null.
        set
        {
            double nullableValue = attributeLazyScore.Value = value ?? double.NaN;
            Score = nullableValue;
            attributeLazyScore.Value = nullableValue;
        }
    }

    [DoNotSerializeToUi]
    [Selratia.Domain.Abstractions.TransientAttribute(PropertyAlias = "CPaInd")]
    public int? CalculatedPassedIndex
    {
        // Reading the index also refreshes PassedColor from the wrapper, so this getter is the one
        // that keeps PassedColor current.
        get
        {
            try
            {
                TryInitPassedAttributeLazy();

                int? result = attributeLazyPassed.Index;
                PassedIndex = result;
                PassedColor = attributeLazyPassed.Color;

                return result;
            }
            catch (Exception ex)
            {
                Log?.Error(ex);
                return null;
            }
        }

        set
        {
            PassedIndex = value;
            attributeLazyPassed.Index = value;
        }
    }

    /// <summary>
    /// Seeds value, colour, index and status once from the stored fields; when the wrapper is
    /// already initialized it returns at once, so values set on the wrapper later are not
    /// overwritten by older stored ones.
    /// </summary>
    private void TryInitPassedAttributeLazy()
    {
        if (attributeLazyPassed.IsInitialized)
        {
            return;
        }

        attributeLazyPassed.Value = Passed;
        attributeLazyPassed.Color = PassedColor;
        attributeLazyPassed.Index = PassedIndex;
        attributeLazyPassed.Result = Status;
    }

    /// <summary>
    /// When the value actually changes outside a data-loading or data-saving context, FixAndUpgrade
    /// runs, cleaning sequence metadata for the new job type and moving target limits onto
    /// conditions.
    /// </summary>
    [ModelProperty(PropertyAlias = "JoTy")]
    public JobTypeEnum JobTypeEnum
    {
        get => jobTypeEnum;

        set
        {
            if (SetValuePersistent(ref jobTypeEnum, value, nameof(JobTypeEnum)))
            {
                // The loading and saving checks keep the upgrade from running while the data layer
                // fills or writes the entity.
                if (!DataLoadingContext.IsLoading && !DataSavingContext.IsSaving)
                {
                    FixAndUpgrade();
                }
            }
        }
    }

    /// <summary>
    /// Derived on every read from JobTypeEnum through FromEnumOrDefault and never stored;
    /// AddDeletedItems and GetDeletedJobMeasurementRecipeOids use its IsCorrection flag.
    /// </summary>
    [TransientAttribute(PropertyAlias = "JoTySa")]
    public JobType JobType => JobType.FromEnumOrDefault(JobTypeEnum);

    /// <summary>
    /// Setting a different assessment group triggers the same FixAndUpgrade pass as JobTypeEnum,
    /// under the same loading and saving conditions.
    /// </summary>
    [ModelProperty(PropertyAlias = "AGrpTy")]
    public AssessmentGroupTypeEnum AssessmentGroupTypeEnum
    {
        get => assessmentGroupTypeEnum;

        set
        {
            if (SetValuePersistent(ref assessmentGroupTypeEnum, value, nameof(AssessmentGroupTypeEnum)))
            {
                if (!DataLoadingContext.IsLoading && !DataSavingContext.IsSaving)
                {
                    FixAndUpgrade();
                }
            }
        }
    }

    [ModelProperty(PropertyAlias = "CuSt")]
    public JobStatusTypeEnum CurrentStatusType
    {
        get => currentStatusType;

        set => SetValuePersistent(ref currentStatusType, value, nameof(CurrentStatusType));
    }

    /// <summary>
    /// Derived from CurrentStatusType on each read; AddOrReplaceNewSequence copies
    /// CurrentStatusType into each new sequence's State.
    /// </summary>
    [TransientAttribute(PropertyAlias = "CuStAsTy")]
    public JobStatusType CurrentStatusAsType => JobStatusType.FromEnumOrDefault(CurrentStatusType);

    [ModelProperty(PropertyAlias = "CrDa")]
    public DateTime CreationDate
    {
        get => creationDate;

        set => SetValuePersistent(ref creationDate, value, nameof(CreationDate));
    }

    [ModelProperty(PropertyAlias = "MoDa")]
    public DateTime? ModificationDate
    {
        get => modificationDate;

        set => SetValuePersistent(ref modificationDate, value, nameof(ModificationDate));
    }

    [ModelProperty(PropertyAlias = "CoUs")]
    public string ColibriUser
    {
        get => colibriUser;

        set => SetValuePersistent(ref colibriUser, value, nameof(ColibriUser));
    }

    [DoNotSerializeToUi]
    [ModelProperty(PropertyAlias = "CoUsOid")]
    public Guid ColibriUserOid
    {
        get => colibriUserOid;

        set => SetValuePersistent(ref colibriUserOid, value, nameof(ColibriUserOid));
    }

    [DoNotSerializeToUi]
    [ModelProperty(PropertyAlias = "CaDsOid")]
    public Guid? ClassicDesignOid
    {
        get => classicDesignOid;

        set => SetValuePersistent(ref classicDesignOid, value, nameof(ClassicDesignOid));
    }

    /// <summary>
    /// Created from the factory and initialized with this entity on first access. If that fails,
    /// the error is logged, null is returned and the field stays null, so the next access tries
    /// again.
    /// </summary>
    [DoNotSerializeToUi]
    [NotMapped]
    [JsonIgnore]
    [TransientAttribute(PropertyAlias = "AtCo")]
    public ColorQualityAttributeContext AttributeContext
    {
        get
        {
            try
            {
                if (attributeContext == null)
                {
                    attributeContext = Factory.Create<ColorQualityAttributeContext>();
                    attributeContext.Initialize(this);
                }

                return attributeContext;
            }
            catch (Exception ex)
            {
                Log?.Error(ex);
                return null;
            }
        }
    }

    #endregion

    #region TimeStamp

    [DoNotSerializeToUi]
    [ModelProperty(PropertyAlias = "TimSta")]
    [Timestamp]
    public byte[] TimeStamp
    {
        get => timeStamp;

        set => SetValuePersistent(ref timeStamp, value, nameof(TimeStamp));
    }
    #endregion

    #region FolderInfo

    /// <summary>
    /// Get-only and set only in the constructor, so it always reflects ConstBlobVersion for
    /// instances built here.
    /// </summary>
    [InterAggregateProperty(PropertyAlias = "_BlVe")]
    public int BlobVersion { get; }

    [ModelProperty(PropertyAlias = "CoQuTeOi")]
    public Guid? ColorQualityTemplateOid
    {
        get => colorQualityTemplateOid;

        set => SetValuePersistent(ref colorQualityTemplateOid, value, nameof(ColorQualityTemplateOid));
    }

    /// <summary>
    /// Kept only so that stored data containing this member can still be read; no member of this
    /// class reads or writes it.
    /// </summary>
    [Obsolete("Removed during extraction A25, kept as property temporarily for deserialization")]
    [DoNotSerializeToUi]
    [InterAggregateProperty(PropertyAlias = "Fo")]
    public object Folder
    {
        get;
        set;
    }

    /// <summary>
    /// FolderPath below is a cached display path for this oid and is refreshed by
    /// UpdateFolderPathAsync or cleared by the ChangeFolder overload without a repository.
    /// </summary>
    [DoNotSerializeToUi]
    [ModelProperty(PropertyAlias = "FoOi")]
    public Guid? FolderOid
    {
        get => folderOid;

        set => SetValuePersistent(ref folderOid, value, nameof(FolderOid));
    }

    [ModelProperty(PropertyAlias = "FoPa")]
    public string FolderPath
    {
        get => folderPath;

        set => SetValuePersistent(ref folderPath, value, nameof(FolderPath));
    }

    /// <summary>
    /// SetColorQualityReportTemplateAsync sets this oid together with the path below.
    /// </summary>
    [ModelProperty(PropertyAlias = "ReTeOi")]
    public Guid? ColorQualityReportTemplateOid
    {
        get => colorQualityReportTemplateOid;

        set =>
            SetValuePersistent(ref colorQualityReportTemplateOid, value, nameof(ColorQualityReportTemplateOid));
    }

    [ModelProperty(PropertyAlias = "ReTePa")]
    public string ColorQualityReportTemplatePath
    {
        get => colorQualityReportTemplatePath;

        set => SetValuePersistent(ref colorQualityReportTemplatePath, value, nameof(ColorQualityReportTemplatePath));
    }

    #endregion

    #region Methods

    /// <summary>
    /// Hands the guess to target, substrate and each sequence in turn, skipping whichever is null.
    /// </summary>
    public void GuessBandpassCorrection()
    {
        Target?.GuessBandpassCorrection();
        Substrate?.GuessBandpassCorrection();

        if (JobSequences == null)
        {
            return;
        }

        foreach (JobSequence sequence in JobSequences)
        {
            sequence?.GuessBandpassCorrection();
        }
    }

    /// <summary>
    /// Metadata is cleaned first, then target limits are moved; both steps can run again without
    /// harm because they act only on what is still present.
    /// </summary>
    public void FixAndUpgrade()
    {
        FixMetaData();
        MoveTargetMeasurementFromJobEvaluationToJobCondition();
    }

    #region Fix Methods

    private void FixMetaData()
    {
        // Passes the current JobType, so each sequence's metadata is checked against the job type
        // set now.
        Target?.JobSequenceMetaData?.CleanUpWrongMetaData(JobType);

        if (JobSequences == null)
        {
            return;
        }

        foreach (JobSequence sequence in JobSequences)
        {
            sequence?.JobSequenceMetaData?.CleanUpWrongMetaData(JobType);
        }
    }

    /// <summary>
    /// Promotes every sequence still marked Undefined to Active and leaves every other
    /// classification unchanged.
    /// </summary>
    public void FixJobSequenceClassifications()
    {
        foreach (JobSequence sequence in JobSequences)
        {
            if (sequence.Classification == JobSequenceClassification.Undefined)
            {
                sequence.Classification = JobSequenceClassification.Active;
            }
        }
    }

    /// <summary>
    /// For each limit on each target-measurement evaluation, a new JobLimit tagged with the
    /// measurement's oid is added to the condition whose Oid equals the evaluation's ConditionOid,
    /// and the evaluation's limits are then deleted. Example: measurement M has an evaluation for
    /// condition C with two limits; C gains two limits pointing at M.Oid and the evaluation's two
    /// are deleted.
    /// </summary>
    private void MoveTargetMeasurementFromJobEvaluationToJobCondition()
    {
        // Without conditions there is nowhere to move limits, and without target measurements
        // there is nothing to move.
        if (Conditions == null || !Conditions.Any())
        {
            return;
        }

        if (Target?.Measurements == null || !Target.Measurements.Any())
        {
            return;
        }

        foreach (JobMeasurement targetMeasurement in Target.Measurements)
        {
            if (targetMeasurement.JobMeasurementEvaluations == null || !targetMeasurement.JobMeasurementEvaluations.Any())
            {
                continue;
            }

            foreach (JobMeasurementEvaluation jobMeasurementEvaluation in targetMeasurement.JobMeasurementEvaluations)
            {
                ManualTrackingCollection<TargetMeasurementJobLimit> limits = jobMeasurementEvaluation?.Limits;

                if (limits == null || !limits.Any())
                {
                    continue;
                }

                foreach (TargetMeasurementJobLimit targetMeasurementJobLimit in limits)
                {
                    JobLimit jobLimit = JobLimitFactory.CreateTargetLimit(targetMeasurementJobLimit, targetMeasurement.Oid);

                    // First throws InvalidOperationException when no condition has the
                    // evaluation's ConditionOid, which stops the move partway through.
                    Conditions.First(c => c.Oid == jobMeasurementEvaluation.ConditionOid)
                              .AddJobLimit(jobLimit);
                }

                // Deleting the originals after copying means a second run finds no limits left to
                // copy.
                limits.DeleteAllItems();
            }
        }
    }
    #endregion
    #region Others

    /// <summary>
    /// Sets the oid at once and starts the path refresh on the thread pool without awaiting it, so
    /// FolderPath changes later; the token can only stop the task from starting.
    /// </summary>
    public void ChangeFolder(IFolderRepository folderRepository, Guid newFolderOid, CancellationToken ct = default)
    {
        FolderOid = newFolderOid;

        Task.Run(() => UpdateFolderPathAsync(folderRepository), ct);
    }
    /// <summary>
    /// Clears FolderPath to null instead of loading it, leaving the path empty until something
    /// refreshes it.
    /// </summary>
    public void ChangeFolder(Guid newFolderOid)
    {
        FolderOid = newFolderOid;
        FolderPath = null;
    }

    /// <summary>
    /// Unlike the synchronous overload, the path is updated before the returned task completes.
    /// </summary>
    public async Task ChangeFolderAsync(IFolderRepository folderRepository, Guid newFolderOid)
    {
        FolderOid = newFolderOid;

        await UpdateFolderPathAsync(folderRepository).ConfigureAwait(false);
    }

    /// <summary>
    /// (Unlinks synced colorquality and measurements from other entities)
    /// Do not use this for imports/exports (universal export)
    /// </summary>
    public void UncoupleItemsForClipboardExport()
    {
        // Clears PropertyType on the job's own properties, then on the properties of target
        // measurements, the substrate measurement and every sequence measurement; conditions and
        // evaluations are not visited.
        foreach (Property property in Properties)
        {
            property.PropertyType = null;
        }

        // target
        if (Target != null)
        {
            foreach (JobMeasurement measurement in Target.Measurements)
            {
                foreach (Property property in measurement.Properties)
                {
                    property.PropertyType = null;
                }
            }
        }

        if (Substrate?.Measurement != null)
        {
            foreach (Property property in Substrate.Measurement.Properties)
            {
                property.PropertyType = null;
            }
        }

        // sequences
        foreach (JobSequence sequence in JobSequences ?? [])
        {
            foreach (JobMeasurement measurement in sequence.Measurements)
            {
                foreach (Property property in measurement.Properties)
                {
                    property.PropertyType = null;
                }
            }
        }
    }

    /// <summary>
    /// Returns the job's properties, then those of target measurements, then those of sequence
    /// measurements, emptying each source collection with ClearIKnowWhatIAmDoing. Example: 2 job, 1
    /// target and 3 sequence properties give 6 items in that order. Substrate properties are not
    /// included.
    /// </summary>
    public IList<Property> GetAndSetAllCustomPropertiesToNull()
    {
        var result = new List<Property>(Properties);
        Properties?.ClearIKnowWhatIAmDoing();

        // ToList runs the sequence-measurement lambdas immediately, so those collections are
        // emptied here, before the target ones.
        var targetSeqNameProps = JobSequences.SelectMany(static i => i.Measurements)
                                             .SelectMany(static i =>
                                              {
                                                  // Each list is copied before the collection is
                                                  // cleared; returning the collection itself would
                                                  // hand back an emptied list.
                                                  List<Property> list = [.. i.Properties];
                                                  i.Properties?.ClearIKnowWhatIAmDoing();

                                                  return list;
                                              })
                                             .ToList();

        var targetNameProps = (Target?.Measurements ?? [])
                             .SelectMany(static i =>
                              {
                                  List<Property> list = [.. i.Properties];
                                  i.Properties?.ClearIKnowWhatIAmDoing();

                                  return list;
                              })
                             .ToList();

        result.AddRange(targetNameProps);

        result.AddRange(targetSeqNameProps);

        return result;
    }

    /// <inheritdoc />
    public async Task UpdateFolderPathAsync(IFolderRepository folderRepository)
    {
        try
        {
            if (FolderOid.HasValue)
            {
                // CancellationToken.None means this lookup cannot be cancelled by any caller.
                string path = await folderRepository.GetFolderPathAsync(FolderOid.Value, CancellationToken.None);
                FolderPath = path;
            }
            else
            {
                FolderPath = "";
            }
        }
        catch (Exception ex)
        {
            Factory.Create<IColibriLoggerSingleton>()
                    .Error(ex);

            FolderPath = " ";
        }
    }
    /// <summary>
    /// A null template clears the oid and sets the path to empty. Otherwise the path is the
    /// template's folder path, a slash and its name, or just the name when there is no folder or
    /// its path is blank. Example: folder path A/B and name R give A/B/R.
    /// </summary>
    public async Task SetColorQualityReportTemplateAsync(IFolderRepository folderRepository,
                                                         ColorQualityReportTemplate colorQualityReportTemplate)
    {
        if (colorQualityReportTemplate == null)
        {
            ColorQualityReportTemplateOid = null;
            ColorQualityReportTemplatePath = string.Empty;

            return;
        }

        ColorQualityReportTemplateOid = colorQualityReportTemplate.Oid;
        string folderPath = null;

        if (colorQualityReportTemplate.FolderOid.HasValue)
        {
            folderPath = await folderRepository.GetFolderPathAsync(colorQualityReportTemplate.FolderOid.Value, CancellationToken.None);
        }

        ColorQualityReportTemplatePath = string.IsNullOrWhiteSpace(folderPath) ? colorQualityReportTemplate.Name :
            $"{folderPath}/{colorQualityReportTemplate.Name}";
    }
    #endregion

    #region Settings

    /// <summary>
    /// The setter only stores the value; SetSettings also links the settings back to this job.
    /// </summary>
    [DoNotSerializeToUi]
    [ModelProperty(PropertyAlias = "UiSePa")]
    public JobSettings Settings
    {
        get => jobSettings;

        set => SetValue(ref jobSettings, value);
    }

    /// <summary>
    /// Null is accepted and simply clears the settings without linking anything.
    /// </summary>
    public void SetSettings(JobSettings settings)
    {
        this.Settings = settings;

        if (settings != null)
        {
            settings.ColorQuality = this;
        }
    }

    #endregion

    #region overBlack

    /// <summary>
    /// Only the first target measurement is looked at; with no target or no measurements the result
    /// is false.
    /// </summary>
    [TransientAttribute(PropertyAlias = "HaOvBlMe")]
    public bool HasOverBlackMeasurement => Target?.Measurements?.FirstOrDefault()?.HasOverBlackMeasurement == true;
    #endregion

    /// <summary>
    /// Creates new GUIDs for the object and all children
    /// </summary>
    public void CreateNewGuids(bool setTrackingStateAdded)
    {
        // Uses a new sequential guid as the job's new oid and otherwise behaves like the overload
        // below.
        CreateNewGuids(SequentialGuidCreator.NewGuid(), setTrackingStateAdded);
    }
    /// <summary>
    /// Re-keys the whole graph under newOid. Condition oids are remapped on every evaluation,
    /// target limits are re-pointed at the re-keyed target measurements, evaluations are rebuilt,
    /// and when setTrackingStateAdded is true the job is marked Added and its deleted-item
    /// bookkeeping is dropped.
    /// </summary>
    public void CreateNewGuids(Guid newOid, bool setTrackingStateAdded)
    {
        // Existing evaluations are deleted and attribute contexts cleared first, so the
        // evaluations rebuilt at the end start from the new condition oids.
        DeleteEvaluations();
        ClearAttributeContexts();

        BusinessId = string.Empty;

        // Records each target measurement's Id under its old oid before the target is re-keyed.
        // Example: measurement Id 3 with old oid X; a limit pointing at X is later pointed at
        // whichever measurement now has Id 3.
        Dictionary<Guid, int> targetMeasurementOidToId = null;

        if (Target?.Measurements is { Count: > 0 })
        {
            targetMeasurementOidToId = Target.Measurements.ToDictionary(static m => m.Oid,
                                                                        static m => m.Id);
        }

        Target?.CreateNewGuids(newOid, setTrackingStateAdded);

        TargetOid = Target?.Oid;

        Substrate?.CreateNewGuids(setTrackingStateAdded);
        SubstrateOid = Substrate?.Oid;

        // Maps each condition's old oid to its new one and its new oid to itself, so evaluations
        // already pointing at a new oid still resolve. Dictionary.Add throws ArgumentException if
        // the same key is added twice, for example when two conditions share an oid.
        Dictionary<Guid, Guid> oldNewConditionOidDictionary = [];

        HashSet<Guid> conditionOidsThatWillBeDeleted = [];
        foreach (JobCondition condition in Conditions)
        {
            Guid oldOid = condition.Oid;
            condition.CreateNewGuids(setTrackingStateAdded);
            condition.ColorQualityOid = newOid;
            oldNewConditionOidDictionary.Add(oldOid,
                                             condition.Oid);
            oldNewConditionOidDictionary.Add(condition.Oid,
                                             condition.Oid);
        }

        // Conditions on the deleted list are not re-keyed; their oids are collected so that
        // evaluations still pointing at them do not raise an error.
        foreach (JobCondition condition in Conditions.GetDeletedEntities())
        {
            conditionOidsThatWillBeDeleted.Add(condition.Oid);
        }

        // For each sequence: re-key it, link it to newOid, then remap the condition oid on its own
        // evaluations and on its measurements' evaluations.
        for (int i = 0;
             i < JobSequences.Count;
             i++)
        {
            JobSequence jobSequence = JobSequences[i];

            jobSequence.CreateNewGuids(setTrackingStateAdded);
            jobSequence.ColorQualityOid = newOid;
            foreach (JobSequenceEvaluation evaluation in jobSequence.JobSequenceEvaluations)
            {
                evaluation.CreateNewGuids(setTrackingStateAdded);
                Guid oldConditionOid = evaluation.ConditionOid;

                // An evaluation with an empty ConditionOid is logged and left unchanged.
                if (oldConditionOid == Guid.Empty)
                {
                    Log.WarnFormat("JobSequenceEvaluation ({0}) does not have a related Condition.",
                                   evaluation.Oid);

                    continue;
                }

                // When the old oid is unknown, the evaluation is not deleted and its condition is
                // not pending deletion, TryFixEvaluation resolves the new value. If the lookup
                // fails in the other cases, TryGetValue leaves newValue as Guid.Empty, and that is
                // what gets assigned.
                if (!oldNewConditionOidDictionary.TryGetValue(oldConditionOid,
                                                              out Guid newValue) &&
                    evaluation.TrackingState != TrackingState.Deleted && !conditionOidsThatWillBeDeleted.Contains(oldConditionOid))
                {
                    TryFixEvaluation(oldNewConditionOidDictionary,
                                     evaluation,
                                     out newValue,
                                     () => new InvalidOperationException($"Could not find old condition oid for new condition oid '{oldConditionOid}' on jobSequenceEvaluation."));
                }

                evaluation.ConditionOid = newValue;
            }

            foreach (JobMeasurement measurement in jobSequence.Measurements)
            {
                foreach (JobMeasurementEvaluation evaluation in measurement.JobMeasurementEvaluations)
                {
                    Guid oldConditionOid = evaluation.ConditionOid;

                    if (oldConditionOid == Guid.Empty)
                    {
                        Log.WarnFormat("JobMeasurementEvaluation ({0}) does not have a related Condition.",
                                       evaluation.Oid);

                        continue;
                    }

                    if (!oldNewConditionOidDictionary.TryGetValue(oldConditionOid,
                                                                  out Guid newValue) &&
                        evaluation.TrackingState != TrackingState.Deleted && !conditionOidsThatWillBeDeleted.Contains(oldConditionOid))
                    {
                        TryFixEvaluation(oldNewConditionOidDictionary,
                                         evaluation,
                                         out newValue,
                                         () => new InvalidOperationException($"Could not find old condition oid for new condition oid '{oldConditionOid}' on jobMeasurementEvaluation."));
                    }

                    evaluation.ConditionOid = newValue;
                }
            }
        }

        // Settings are re-keyed against the new job oid; the third argument is passed as null.
        Settings?.CreateNewGuids(newOid,
                                 setTrackingStateAdded,
                                 null);

        // Only job evaluations not in Deleted state are re-keyed and remapped.
        foreach (JobEvaluation jobEvaluation in JobEvaluations.Where(static i => i.TrackingState != TrackingState.Deleted))
        {
            jobEvaluation.CreateNewGuids(setTrackingStateAdded);
            jobEvaluation.ColorQualityOid = newOid;

            Guid oldConditionOid = jobEvaluation.ConditionOid;

            if (oldConditionOid == Guid.Empty)
            {
                Log.WarnFormat("JobEvaluation ({0}) does not have a related Condition.",
                               jobEvaluation.Oid);

                continue;
            }

            if (!oldNewConditionOidDictionary.TryGetValue(oldConditionOid,
                                                          out Guid newValue) &&
                jobEvaluation.TrackingState != TrackingState.Deleted && !conditionOidsThatWillBeDeleted
                                                                            .Contains(oldConditionOid))
            {
                TryFixEvaluation(oldNewConditionOidDictionary,
                                 jobEvaluation,
                                 out newValue,
                                 () => new InvalidOperationException($"Could not find old condition oid for new condition oid '{oldConditionOid}' on jobSequenceEvaluation."));
            }

            jobEvaluation.ConditionOid = newValue;
        }

        // Properties take the new job oid both as record oid and as job oid.
        foreach (Property property in Properties)
        {
            property.CreateNewGuids(setTrackingStateAdded);
            property.RecordOid = newOid;
            property.ColorQualityOid = newOid;
        }

        if (Target != null)
        {
            // The target's own sequence evaluations and its measurements' evaluations are remapped
            // by the same rules as the sequences above.
            foreach (JobSequenceEvaluation evaluation in Target.JobSequenceEvaluations)
            {
                Guid oldConditionOid = evaluation.ConditionOid;

                if (oldConditionOid == Guid.Empty)
                {
                    Log.WarnFormat("TargetJobSequenceEvaluation ({0}) does not have a related Condition.",
                                   evaluation.Oid);

                    continue;
                }

                if (!oldNewConditionOidDictionary.TryGetValue(oldConditionOid,
                                                              out Guid newValue) &&
                    evaluation.TrackingState != TrackingState.Deleted && !conditionOidsThatWillBeDeleted.Contains(oldConditionOid))
                {
                    TryFixEvaluation(oldNewConditionOidDictionary,
                                     evaluation,
                                     out newValue,
                                     () => new InvalidOperationException($"Could not find old condition oid for new condition oid '{oldConditionOid}' on targetJobMeasurementEvaluation."));
                }

                evaluation.ConditionOid = newValue;
            }

            foreach (JobMeasurement targetMeasurement in Target.Measurements)
            {
                foreach (JobMeasurementEvaluation evaluation in targetMeasurement.JobMeasurementEvaluations)
                {
                    Guid oldConditionOid = evaluation.ConditionOid;

                    if (oldConditionOid == Guid.Empty)
                    {
                        Log.WarnFormat("TargetJobMeasurementEvaluation ({0}) does not have a related Condition.",
                                       evaluation.Oid);

                        continue;
                    }

                    if (!oldNewConditionOidDictionary.TryGetValue(oldConditionOid,
                                                                  out Guid newValue) &&
                        evaluation.TrackingState != TrackingState.Deleted && !conditionOidsThatWillBeDeleted.Contains(oldConditionOid))
                    {
                        TryFixEvaluation(oldNewConditionOidDictionary,
                                         evaluation,
                                         out newValue,
                                         () => new InvalidOperationException($"Could not find old condition oid for new condition oid '{oldConditionOid}' on targetJobMeasurementEvaluation."));
                    }

                    evaluation.ConditionOid = newValue;
                }
            }

            // Runs only when the target had measurements before re-keying; each target limit is
            // re-pointed through the old-oid-to-Id map.
            if (targetMeasurementOidToId != null)
            {
                foreach (JobCondition condition in Conditions)
                {
                    List<JobLimit> jobLimitsWithoutTarget = new List<JobLimit>();
                    foreach (JobLimit limit in condition.GetTargetJobLimits())
                    {
                        // A limit without a target measurement oid is logged and kept unchanged.
                        if (!limit.TargetMeasurementOid.HasValue)
                        {
                            Log.ErrorFormat(" null TargetMeasurementOid for limit {0}",
                                            limit);
                            continue;
                        }

                        if (targetMeasurementOidToId.TryGetValue(limit.TargetMeasurementOid.Value,
                                                                 out int id))
                        {
                            // Looks up the re-keyed measurement by the Id recorded before
                            // re-keying; if no measurement has that Id any more, a
                            // NullReferenceException is thrown.
                            int i = id;
                            JobMeasurement targetMeasurement =
                                Target.Measurements.FirstOrDefault(m => m.Id == i);

                            Guid? targetMeasurementOid = targetMeasurement?.Oid;

                            if (!targetMeasurementOid.HasValue)
                            {
                                var errMessage = $"no target found for Id={id}";
                                Log.ErrorFormat(errMessage);

                                throw new NullReferenceException(errMessage);
                            }

                            limit.TargetMeasurementOid = targetMeasurementOid;
                        }
                        else
                        {
                            // Limits whose old oid was not in the map are collected and deleted
                            // after the loop, not while GetTargetJobLimits is being enumerated.
                            jobLimitsWithoutTarget.Add(limit);
                        }
                    }

                    foreach (JobLimit jobLimit in jobLimitsWithoutTarget)
                    {
                        Log.InfoFormat("orphan limits {0} deleted", jobLimit.AttributeType);
                        condition.DeleteJobLimit(jobLimit.Oid);
                    }
                }
            }
        }

        // The job's own oid changes only after every child has been linked to newOid.
        Oid = newOid;
        if (setTrackingStateAdded)
        {
            this.TrackingState = TrackingState.Added;
        }

        // Evaluations are rebuilt for the remapped conditions, attribute values are touched and
        // the preview is taken from the re-keyed target.
        CreateEvaluations();
        TouchAttributeProperties();
        ColorPreview = Target?.ColorPreview;

        // For a copy marked Added, the deleted lists still describe the entity from before
        // re-keying, so they are cleared.
        if (setTrackingStateAdded)
        {
            ClearAllDeletedItemsAfterSuccessfulSave();
        }
    }

    /// <summary>
    /// Deletes every target limit that has no target measurement oid or whose oid matches no
    /// current target measurement. Unlike the re-keying pass, limits with a null oid are removed
    /// here, not kept.
    /// </summary>
    public void DeleteOrphanTargetLimits()
    {
        if (Target == null)
        {
            return;
        }

        foreach (JobCondition condition in Conditions)
        {
            List<JobLimit> jobLimitsWithoutTarget = new List<JobLimit>();

            // The oid list is rebuilt for every condition, although it is the same each time.
            List<Guid> targetMeasurementOids = Target.Measurements.Select(static m => m.Oid)
                                                     .ToList();

            foreach (JobLimit targetJobLimit in condition.GetTargetJobLimits())
            {
                if (!targetJobLimit.TargetMeasurementOid.HasValue)
                {
                    Log.ErrorFormat(" null TargetMeasurementOid for limit {0}",
                                    targetJobLimit);

                    jobLimitsWithoutTarget.Add(targetJobLimit);
                    continue;
                }

                if (!targetMeasurementOids.Any(o => o == targetJobLimit.TargetMeasurementOid))
                {
                    jobLimitsWithoutTarget.Add(targetJobLimit);
                }
            }

            foreach (JobLimit jobLimit in jobLimitsWithoutTarget)
            {
                Log.InfoFormat("orphan limits {0} deleted", jobLimit.AttributeType);
                condition.DeleteJobLimit(jobLimit.Oid);
            }
        }
    }

    /// <summary>
    /// Deletes evaluations at the job level, on target and substrate, and on every sequence;
    /// nothing is recreated here.
    /// </summary>
    public void DeleteEvaluations()
    {
        JobEvaluations?.DeleteAllItems();

        Target?.DeleteEvaluations();
        Substrate?.DeleteEvaluations();

        foreach (JobSequence sequence in JobSequences)
        {
            sequence?.DeleteEvaluations();
        }
    }

    /// <summary>
    /// Lets the job's parts drop their links to records outside the job before an export.
    /// </summary>
    public void UncoupleItemsForExport()
    {
        // Covers target, sequences, conditions, job evaluations, substrate and settings; unlike
        // UncoupleItemsForClipboardExport, the job's properties are not touched.
        Target?.UncoupleItemsForExport();

        foreach (JobSequence js in JobSequences)
        {
            js.UncoupleItemsForExport();
        }

        if (Conditions != null)
        {
            foreach (JobCondition jobCondition in Conditions)
            {
                jobCondition.UncoupleItemsForExport();
            }
        }

        foreach (JobEvaluation jobEvaluation in JobEvaluations)
        {
            jobEvaluation.UncoupleItemsForExport();
        }

        Substrate?.UncoupleItemsForExport();
        Settings?.UncoupleItemsForExport();
    }

    /// <summary>
    /// Marks the job Deleted, then cascades the state to target, sequences, conditions, job
    /// evaluations, settings, substrate and the job's properties; DomainCustomProperties are not
    /// visited.
    /// </summary>
    public void SetTrackingStateToDeleted()
    {
        this.TrackingState = TrackingState.Deleted;

        Target?.SetTrackingStateToDeleted();

        foreach (JobSequence js in JobSequences)
        {
            js.SetTrackingStateToDeleted();
        }

        if (Conditions != null)
        {
            foreach (JobCondition jobCondition in Conditions)
            {
                jobCondition.SetTrackingStateToDeleted();
            }
        }

        foreach (JobEvaluation jobEvaluation in JobEvaluations)
        {
            jobEvaluation.SetTrackingStateToDeleted();
        }

        Settings?.SetTrackingStateToDeleted();

        Substrate?.SetTrackingStateToDeleted();

        foreach (Property property in Properties)
        {
            property.SetTrackingStateToDeleted();
        }
    }

    /// <summary>
    /// Returns a new list of the sequences classified Active, or an empty list; changing it does
    /// not change JobSequences.
    /// </summary>
    public IReadOnlyCollection<JobSequence> GetActiveSequences()
    {
        return JobSequences?
                         .Where(static i => i.Classification == JobSequenceClassification.Active)
                         .ToList() ?? [];
    }

    /// <summary>
    /// The getter creates an empty collection when the field is null, so JobSequences never returns
    /// null.
    /// </summary>
    [DoNotSerializeToUi]
    [ModelProperty(PropertyAlias = "JoSe")]
    public ManualTrackingCollection<JobSequence> JobSequences
    {
        get => jobSequences ??= new ManualTrackingCollection<JobSequence>();
        set => SetValue(ref jobSequences, value);
    }

    /// <summary>
    /// Holds the highest sequence number handed out; 0 means no sequence has been added.
    /// </summary>
    [ModelProperty(PropertyAlias = "LaSe")]
    public int LastSequenceNumber
    {
        get => lastSequenceNumber;

        set => SetValuePersistent(ref lastSequenceNumber, value, nameof(LastSequenceNumber));
    }

    /// <summary>
    /// Treats LastSequenceNumber as a one-based position in JobSequences, not as a Sequence value.
    /// Example: 3 sequences and LastSequenceNumber 5 are logged, LastSequenceNumber is lowered to
    /// 3, and JobSequences[2] is returned. A read can therefore change a persisted property.
    /// </summary>
    [DoNotSerializeToUi]
    [TransientAttribute(PropertyAlias = "LaSe")]
    public JobSequence LastSequence
    {
        get
        {
            if (LastSequenceNumber == 0 || JobSequences == null)
            {
                return null;
            }

            if (LastSequenceNumber > JobSequences.Count)
            {
                Log.Error($"get_LastSequence: LastSequenceNumber ({LastSequenceNumber}) is too large - array size is ({JobSequences.Count})! Attempting to fix it.");
                LastSequenceNumber = JobSequences.Count;
                if (LastSequenceNumber == 0)
                {
                    return null;
                }
            }

            return JobSequences[LastSequenceNumber - 1];
        }
    }

    /// <summary>
    /// Ignores only sequences classified Ignored and returns the one with the highest Sequence
    /// number, not the last in list order. Example: Sequence 1 Active, 2 Ignored, 3 Undefined
    /// returns Sequence 3.
    /// </summary>
    [DoNotSerializeToUi]
    [TransientAttribute(PropertyAlias = "LaEnSe")]
    public JobSequence LastEnabledSequence
    {
        get
        {
            ManualTrackingCollection<JobSequence> filteredJobSequences =
                new ManualTrackingCollection<JobSequence>(JobSequences.Where(static js =>
                                                                                 js.Classification !=
                                                                                 JobSequenceClassification.Ignored)
                                                                      .ToList());

            if (filteredJobSequences.Count == 0)
            {
                return null;
            }

            int lastEnabledSequenceNo = filteredJobSequences.Max(static s => s.Sequence);
            JobSequence lastEnabledSequence =
                filteredJobSequences.FirstOrDefault(s => s.Sequence == lastEnabledSequenceNo);

            if (lastEnabledSequence != null)
            {
                return lastEnabledSequence;
            }

            Log.Error($"get_LastEnabledSequence: Cannot find sequence with LastEnabledSequenceNumber ({lastEnabledSequenceNo})!");

            throw new ArgumentOutOfRangeException($"get_LastEnabledSequence: Cannot find sequence with LastEnabledSequenceNumber ({lastEnabledSequenceNo})! ColorQuality: {Name} {Oid}");
        }
    }

    /// <summary>
    /// Links the new sequence to this job and its current status, then appends or replaces it under
    /// the lock. It also names its measurements, creates its evaluations and marks the job-level
    /// and target-measurement evaluations dirty, since their results depend on the sequences.
    /// </summary>
    public void AddOrReplaceNewSequence(
        IColorQualityRepository colorQualityRepository,
        JobSequence newJobSequence,
        int? replacementSequenceIndex)
    {
        lock (measurementSequenceLock)
        {
            newJobSequence.ColorQuality = this;
            newJobSequence.ColorQualityOid = Oid;
            newJobSequence.State = CurrentStatusType;


            if (replacementSequenceIndex != null)
            {
                // Valid indexes run from 0 to Count inclusive; anything outside throws
                // ArgumentOutOfRangeException before anything is changed.
                if (replacementSequenceIndex.Value < 0 || replacementSequenceIndex.Value > JobSequences.Count)
                {
                    throw new ArgumentOutOfRangeException(nameof(replacementSequenceIndex));
                }
            }

            // A null index or one equal to Count appends. Example: Count 3 and LastSequenceNumber
            // 4 (one sequence removed earlier) gives the new sequence Sequence 5 and raises
            // LastSequenceNumber to 5.
            if (!replacementSequenceIndex.HasValue || replacementSequenceIndex.Value == JobSequences.Count)
            {
                int nextSequenceIndex = LastSequenceNumber + 1;
                newJobSequence.Sequence = nextSequenceIndex;
                LastSequenceNumber = nextSequenceIndex;
                JobSequences.Add(newJobSequence);
            }
            else
            {
                // On replace, Sequence takes the number of the replaced sequence, whereas appended
                // sequences get LastSequenceNumber + 1.
                newJobSequence.Sequence = JobSequences[replacementSequenceIndex.Value].Sequence;
                JobSequences.RemoveAt(replacementSequenceIndex.Value);
                JobSequences.Insert(replacementSequenceIndex.Value, newJobSequence);
            }

            SetMeasurementNameIfRequired(colorQualityRepository, newJobSequence.Measurements);
            // Settings may be null here, in which case null attribute settings are passed;
            // SetMeasurementNameIfRequired just above still dereferences Settings.
            newJobSequence.CreateEvaluations(Conditions, Settings?.JobAttributeSettings);

            foreach (JobEvaluation jobEvaluation in JobEvaluations)
            {
                jobEvaluation.AttributeContext.TriggerSetDirty();
            }

            if (Target != null)
            {
                foreach (JobMeasurement jobMeasurement in Target.Measurements)
                {
                    // The target-measurement evaluations are iterated over a copied list.
                    var evaluations = jobMeasurement.JobMeasurementEvaluations.ToList();
                    foreach (JobMeasurementEvaluation jobMeasurementEvaluation in evaluations)
                    {
                        jobMeasurementEvaluation.AttributeContext.TriggerSetDirty();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Settings and its TemplateData must be set. When names are mandatory nothing is generated;
    /// otherwise every measurement that is neither target nor substrate and has an empty real name
    /// gets a name built from the template's name format.
    /// </summary>
    public void SetMeasurementNameIfRequired(IColorQualityRepository colorQualityRepository,
                                              IEnumerable<JobMeasurement> measurements)
    {
        if (Settings.TemplateData.MeasurementNameMandatory)
        {
            return;
        }

        foreach (JobMeasurement measurement in measurements)
        {
            if (measurement.ClassificationType != MeasurementClassificationType.Target &&
                measurement.ClassificationType != MeasurementClassificationType.Substrate &&
                string.IsNullOrEmpty(measurement.GetRealName()))
            {
                string format = Settings.TemplateData.GetMeasurementNameFormatOrDefault();

                // The template name is looked up again for each unnamed measurement, not once per
                // call.
                string templateName = TryGetTemplateNameIfRequired(colorQualityRepository, format);

                measurement.Name = MeasurementNameFormatting.Format(format, measurement, templateName);
            }
        }
    }

    /// <summary>
    /// Returns an empty string unless the format contains the marker checked here and a non-empty
    /// template oid is set. Otherwise it loads that template by primary key and blocks on the
    /// result, returning its name or an empty string. Any exception, including cancellation, is
    /// logged and gives an empty string.
    /// </summary>
    private string TryGetTemplateNameIfRequired(IColorQualityRepository colorQualityRepository, string format)
    {
        try
        {
            if (!format.Contains("$CQT") || ColorQualityTemplateOid == null || ColorQualityTemplateOid == Guid.Empty)
            {
                return "";
            }

            var filterSet = new ColorQualityFilterSet() { ForNavigation = true };
            filterSet.AddPrimaryKeys(ColorQualityTemplateOid.Value);
            IList<ColorQuality> colorQualities = Task.Run(() => colorQualityRepository.GetByFilterAsync(filterSet, cancellationTokenSource.Token),
                                                CancellationToken).Result;

            return colorQualities?.FirstOrDefault()?.Name ?? "";
        }
        catch (Exception e)
        {
            Log.Error("Could not load template", e);

            return "";
        }
    }
    /// <summary>
    /// Appends the sequences one by one in list order; each call takes the lock and creates
    /// evaluations separately.
    /// </summary>
    public void AddNewSequences(IColorQualityRepository colorQualityRepository, IList<JobSequence> newJobSequences)
    {
        foreach (JobSequence js in newJobSequences)
        {
            AddOrReplaceNewSequence(colorQualityRepository, js, null);
        }
    }

    /// <summary>
    /// With a default condition present, the new condition must pass its facts filter, otherwise
    /// FilterMismatchException is thrown before anything is added; it then takes over the default's
    /// facts. It is linked to this job, numbered one above the highest Sequence, added, and all
    /// evaluations are rebuilt.
    /// </summary>
    public void AddNewCondition(JobCondition newJobCondition)
    {
        if (DefaultCondition != null)
        {
            if (!DefaultCondition.FitsFactsFilter(newJobCondition))
            {
                throw new FilterMismatchException(DefaultCondition, newJobCondition);
            }

            newJobCondition.TakeOverFacts(DefaultCondition);
        }

        newJobCondition.ColorQuality = this;
        newJobCondition.ColorQualityOid = Oid;
        // Max over nullable values returns null for an empty collection, so the first condition
        // gets Sequence 1.
        newJobCondition.Sequence = (Conditions.Max(static c => c.Sequence) ?? 0) + 1;
        Conditions.Add(newJobCondition);

        // The first condition added becomes the default when no default oid is set.
        if (Conditions.Count == 1)
        {
            TryEnsureHasDefaultCondition();
        }

        EnsureSequenceSetOnConditions();

        RecreateEvaluations();
    }

    /// <summary>
    /// Renumbers conditions 1..n. False sorts before true, so conditions without a Sequence come
    /// first, then the rest by Sequence. Example: Sequences null, 2, 5 become 1, 2, 3.
    /// </summary>
    private void EnsureSequenceSetOnConditions()
    {
        int i = 1;

        foreach (JobCondition condition in Conditions.OrderBy(static c => c.Sequence.HasValue).ThenBy(n => n.Sequence))
        {
            bool incorrectSequenceValue = false;

            if (condition.Sequence.HasValue)
            {
                if (condition.Sequence.Value != i)
                {
                    incorrectSequenceValue = true;
                }
            }
            else
            {
                incorrectSequenceValue = true;
            }

            if (incorrectSequenceValue)
            {
                condition.Sequence = i;
            }

            i++;
        }
    }

    /// <summary>
    /// Walks backwards so that removing an item does not shift the index of items not yet visited;
    /// each deletion also deletes all evaluations.
    /// </summary>
    public void DeleteConditions()
    {
        for (int i = Conditions.Count - 1;
             i >= 0;
             i--)
        {
            JobCondition jobCondition = Conditions[i];
            DeleteCondition(jobCondition);
        }

        // The default oid is cleared last; if conditions remain, the DefaultConditionOid getter
        // assigns the first one again.
        DefaultConditionOid = null;
    }

    /// <summary>
    /// Null arguments go to Check.NullCheck. An empty list or a condition not in the list is only
    /// logged at debug level. A deleted condition causes every evaluation to be deleted; none are
    /// recreated here.
    /// </summary>
    public void DeleteCondition(JobCondition jobConditionToDelete)
    {
        Check.NullCheck(jobConditionToDelete,
                        nameof(jobConditionToDelete),
                        nameof(DeleteCondition));

        Check.NullCheck(Conditions,
                        nameof(Conditions),
                        nameof(DeleteCondition));

        if (!Conditions.Any())
        {
            Log.Debug("DeleteCondition: Conditions is empty");

            return;
        }

        if (!Conditions.Contains(jobConditionToDelete))
        {
            Log.DebugFormat("DeleteCondition: condition{0} not referenced in Conditions",
                            jobConditionToDelete.Name);

            return;
        }

        Conditions.DeleteItem(jobConditionToDelete);

        DeleteEvaluations();
    }

    /// <summary>
    /// The setter only stores the reference; SetTarget does the oid tracking, classification and
    /// linking.
    /// </summary>
    [DoNotSerializeToUi]
    [ModelProperty(PropertyAlias = "Ta")]
    public JobTarget Target
    {
        get => jobTarget;
        set
        {
            SetValue(ref jobTarget, value);
        }
    }

    /// <summary>
    /// Re-applies the current target. Because its oid is unchanged, nothing is queued for deletion;
    /// classification, links, contexts and preview are refreshed.
    /// </summary>
    public void UpdateTargetProperties()
    {
        SetTarget(Target);
    }

    /// <summary>
    /// The old target oid is queued for deletion when it differs from the new one, including when
    /// the new target is null. Classification, links, context clearing and preview happen only for
    /// a non-null target, so a null target leaves ColorPreview as it was.
    /// </summary>
    public void SetTarget(JobTarget target)
    {
        Guid? currentTargetOid = TargetOid;
        TargetOid = target?.Oid;

        if (currentTargetOid.HasValue && currentTargetOid != TargetOid)
        {
            AddTargetForDeletion(currentTargetOid.Value);
        }

        Target = target;

        if (target != null)
        {
            UpdateTargetClassification(target);
            UpdateTargetRelation(target);
            ClearAttributeContexts();
            ColorPreview = target.ColorPreview;
        }
    }

    /// <summary>
    /// PreviousJobTargets is a HashSet, so queuing the same oid twice stores it once.
    /// </summary>
    private void AddTargetForDeletion(Guid jobTargetToBeDeleted)
    {
        PreviousJobTargets.Add(jobTargetToBeDeleted);
    }

    [DoNotSerializeToUi]
    [InterAggregateProperty(PropertyAlias = "PrJoTa")]
    public HashSet<Guid> PreviousJobTargets
    {
        get => previousJobTargets;
        set => previousJobTargets = value;
    }

    [DoNotSerializeToUi]
    [ForeignKeyProperty("Target", PropertyAlias = "TaOi")]
    public Guid? TargetOid
    {
        get => targetOid;

        set => SetValuePersistent(ref targetOid, value, nameof(TargetOid));
    }

    /// <summary>
    /// Reads the token of the instance's source; the field is set to null only by
    /// CancelAndDisposeTokenSource.
    /// </summary>
    private CancellationToken CancellationToken => cancellationTokenSource.Token;

    /// <summary>
    /// Clears cached attribute contexts on sequences, job evaluations, target and substrate; the
    /// job's own AttributeContext field is left as it is.
    /// </summary>
    public void ClearAttributeContexts()
    {
        if (JobSequences != null)
        {
            foreach (JobSequence sequence in JobSequences)
            {
                sequence?.ClearAttributeContexts();
            }
        }

        if (JobEvaluations != null)
        {
            foreach (JobEvaluation item in JobEvaluations)
            {
                item?.ClearAttributeContexts();
            }
        }

        Target?.ClearAttributeContexts();
        Substrate?.ClearAttributeContexts();
    }

    /// <summary>
    /// Points each target measurement at the target as its JobSequence and copies the target's oid
    /// into JobSequenceOid.
    /// </summary>
    private void UpdateTargetRelation(JobTarget target)
    {
        target.ColorQuality = this;

        foreach (JobMeasurement measurement in target.Measurements)
        {
            measurement.JobSequence = target;
            measurement.JobSequenceOid = target.Oid;
        }
    }

    /// <summary>
    /// Forces the Target classification on the sequence and on each of its measurements, whatever
    /// they held before.
    /// </summary>
    private static void UpdateTargetClassification(AbstractJobSequence target)
    {
        target.Classification = JobSequenceClassification.Target;

        foreach (JobMeasurement measurement in target.Measurements)
        {
            measurement.Classification = MeasurementClassification.Target;
        }
    }

    #region Substrate

    [DoNotSerializeToUi]
    [ModelProperty(PropertyAlias = "Su")]
    public JobSubstrate Substrate
    {
        get => jobSubstrate;

        // SubstrateOid is set before the reference, the substrate gets a back-link, and attribute
        // contexts are cleared on every assignment, including null or the same value.
        set
        {
            SubstrateOid = value?.Oid;
            SetValue(ref jobSubstrate, value);

            if (jobSubstrate != null)
            {
                jobSubstrate.TransientColorQuality = this;
            }

            ClearAttributeContexts();
        }
    }

    [DoNotSerializeToUi]
    [ForeignKeyProperty("Substrate", PropertyAlias = "SuId")]
    public Guid? SubstrateOid
    {
        get => substrateOid;

        set => SetValuePersistent(ref substrateOid, value, nameof(SubstrateOid));
    }
    #endregion

    /// <summary>
    /// Unlike the collections with ??= getters, this one can return null; AddProperty creates it on
    /// demand.
    /// </summary>
    [ModelProperty(PropertyAlias = "P")]
    public virtual ManualTrackingCollection<Property> Properties
    {
        get => properties;
        set => SetValue(ref properties, value);
    }

    [InterAggregateProperty(PropertyAlias = "DoCuPr")]
    public virtual List<ColorQualityDomainCustomProperty> DomainCustomProperties
    {
        get => domainCustomProperties;
        set => SetValue(ref domainCustomProperties, value);
    }

    [DoNotSerializeToUi]
    [ModelProperty(PropertyAlias = "QcC")]
    public ManualTrackingCollection<JobCondition> Conditions
    {
        get => conditions ??= new ManualTrackingCollection<JobCondition>();
        set => SetValue(ref conditions, value);
    }

    /// <summary>
    /// Returns the condition with the stored default oid. If none matches, it falls back to the
    /// first condition and stores that oid. Example: the oid points at a removed condition and
    /// Conditions holds A and B, so A is returned and DefaultConditionOid becomes A's oid. Returns
    /// null when there are no conditions.
    /// </summary>
    [DoNotSerializeToUi]
    [TransientAttribute(PropertyAlias = "DeCo")]
    public JobCondition DefaultCondition
    {
        get
        {
            if (!DefaultConditionOid.HasValue)
            {
                return null;
            }

            JobCondition condition = Conditions?.FirstOrDefault(c => c.Oid == defaultConditionOid);

            if (condition == null)
            {
                condition ??= Conditions?.FirstOrDefault();

                if (condition != null)
                {
                    DefaultConditionOid = condition.Oid;
                }
            }

            return condition;
        }
    }

    [DoNotSerializeToUi]
    [ModelProperty(PropertyAlias = "DeCoId")]
    public Guid? DefaultConditionOid
    {
        get
        {
            // The getter first fills the field with the first condition's oid when it is unset,
            // writing the field directly rather than through the setter.
            TryEnsureHasDefaultCondition();

            return defaultConditionOid;
        }

        set => SetValuePersistent(ref defaultConditionOid, value, nameof(DefaultConditionOid));
    }

    private void TryEnsureHasDefaultCondition()
    {
        if (!defaultConditionOid.HasValue && Conditions != null && Conditions.Count > 0)
        {
            defaultConditionOid = Conditions.First().Oid;
        }
    }

    [DoNotSerializeToUi]
    [ModelProperty(PropertyAlias = "JE")]
    public ManualTrackingCollection<JobEvaluation> JobEvaluations
    {
        get => jobEvaluations ??= new ManualTrackingCollection<JobEvaluation>();
        set => SetValue(ref jobEvaluations, value);
    }

    /// <summary>
    /// A null condition throws ArgumentNullException. A live evaluation that fits the condition's
    /// filter is reused; otherwise a new one is created, which can still return null if the factory
    /// yields nothing.
    /// </summary>
    public JobEvaluation GetOrCreateEvaluation(JobCondition condition)
    {
        ArgumentNullException.ThrowIfNull(condition, nameof(condition));

        JobEvaluation result = GetEvaluation(condition);

        if (result != null)
        {
            return result;
        }


        if (JobEvaluations == null)
        {
            return null;
        }

        return CreateEvaluation(condition);
    }

    public JobEvaluation GetEvaluation(JobCondition condition)
    {
        if (condition == null)
        {
            return null;
        }

        if (JobEvaluations == null)
        {
            return null;
        }

        // Evaluations in Deleted state are skipped, so a condition whose evaluation was deleted
        // gets a fresh one from GetOrCreateEvaluation.
        JobEvaluation jobEvaluation = JobEvaluations.Where(static i => i.TrackingState != TrackingState.Deleted)
                                                    .FirstOrDefault(x => x.FitsFilter(condition));

        // The back-link is filled in when missing, for example on evaluations loaded without it.
        if (jobEvaluation != null && jobEvaluation.ColorQuality == null)
        {
            jobEvaluation.ColorQuality = this;
        }

        return jobEvaluation;
    }

    private JobEvaluation CreateEvaluation(JobCondition condition)
    {
        ArgumentNullException.ThrowIfNull(condition, nameof(condition));

        // The condition is linked to this job before the factory is called.
        condition.ColorQuality = this;

        JobEvaluation jobEvaluation = JobEvaluationFactory?.Create(this, condition);

        if (jobEvaluation == null)
        {
            return null;
        }

        JobEvaluations.Add(jobEvaluation);

        return jobEvaluation;
    }

    /// <summary>
    /// Each Calculated* read already writes its mirror, so these assignments store the same values
    /// again. Reading the index also updates PassedColor, and the colour preview is refreshed last.
    /// </summary>
    public void UpdateProperties()
    {
        Passed = CalculatedPassed;
        PassedIndex = CalculatedPassedIndex;
        Score = CalculatedScore;
        Status = CalculatedStatus;

        UpdateColorPreview();
    }

    /// <summary>
    /// Takes the job preview from the target and passes the substrate's preview to its measurement;
    /// errors are logged and not rethrown.
    /// </summary>
    private void UpdateColorPreview()
    {
        try
        {
            ColorPreview = Target?.ColorPreview;

            Substrate?.Measurement?.SetTempColorPreviewForCondition(Substrate?.ColorPreview);
        }
        catch (Exception e)
        {
            Log.Error(e);
        }
    }

    /// <summary>
    /// Stamps the current UTC time and the user id and oid from the supplied claims principal; the
    /// provider and its principal must be non-null.
    /// </summary>
    public void UpdateModificationDate(IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider)
    {
        ModificationDate = DateTime.UtcNow;

        ClaimsPrincipal claimsPrincipal = colibriClaimsPrincipalProvider.ClaimsPrincipal;
        ColibriUser = claimsPrincipal.UserId();
        ColibriUserOid = claimsPrincipal.UserOid();
    }

    /// <summary>
    /// Deletes every evaluation and then recreates them for the current conditions.
    /// </summary>
    public void RecreateEvaluations()
    {
        DeleteEvaluations();
        CreateEvaluations();
    }

    /// <summary>
    /// For each non-null condition, makes sure an evaluation exists at each level: job, each target
    /// measurement, target, each sequence measurement, each sequence and the substrate measurement.
    /// Each one is touched so its attribute values are computed.
    /// </summary>
    public void CreateEvaluations()
    {
        try
        {
            if (Conditions == null)
            {
                return;
            }

            foreach (JobCondition condition in Conditions.Where(static i => null != i))
            {
                JobEvaluation jobEvaluation = GetOrCreateEvaluation(condition);

                if (Target != null)
                {
                    foreach (JobMeasurement jobMeasurement in Target.Measurements)
                    {
                        jobMeasurement.GetOrCreateEvaluation(condition)
                                      .TouchAttributeProperties();
                    }

                    Target.GetOrCreateEvaluation(condition, true)
                          .TouchAttributeProperties();
                }

                foreach (JobSequence jobSequence in JobSequences ?? [])
                {
                    foreach (JobMeasurement measurement in jobSequence.Measurements)
                    {
                        measurement.GetOrCreateEvaluation(condition)
                                   .TouchAttributeProperties();
                    }

                    jobSequence.GetOrCreateEvaluation(condition, true)
                               .TouchAttributeProperties();
                }

                Substrate?.Measurement?.GetOrCreateEvaluation(condition)
                         ?.TouchAttributeProperties();

                jobEvaluation?.TouchAttributeProperties();
            }

            TouchAttributeProperties();
        }
        finally
        {
            // The finally block always runs, even when creation throws. It sets the calculated
            // pass value and index to null, which writes null into the mirrors and the wrapper,
            // then copies the getters' results back into Passed and PassedIndex. Score and Status
            // are not reset here.
            CalculatedPassed = null;
            CalculatedPassedIndex = null;
            CalculatedPassed = null;

            Passed = CalculatedPassed;
            PassedIndex = CalculatedPassedIndex;
            Passed = CalculatedPassed;
        }
    }

    /// <summary>
    /// Reads Passed, PassedIndex, Score and the target preview through Touch so their values are
    /// evaluated; any exception is logged and not rethrown.
    /// </summary>
    public void TouchAttributeProperties()
    {
        try
        {
            this.Touch(Passed);
            this.Touch(PassedIndex);
            this.Touch(Score);
            TouchColorPreview();
        }
        catch (Exception ex)
        {
            Log?.Error(ex);
        }
    }

    private void TouchColorPreview()
    {
        // The value is discarded; only evaluating the target's ColorPreview getter matters.
        _ = Target?.ColorPreview;
    }

    /// <summary>
    /// A null array and null entries are skipped. Each entry gets this job's oid and is appended
    /// without any duplicate check.
    /// </summary>
    public void AddCustomProperties(params ColorQualityDomainCustomProperty[] p)
    {
        foreach (ColorQualityDomainCustomProperty i in p?.Where(static i => i != null) ??
                                                       [])
        {
            i.ColorQualityOid = Oid;

            DomainCustomProperties.Add(i);
        }
    }

    public void DeleteAllTargetMeasurements()
    {
        if (Target == null)
        {
            return;
        }

        // Target limits are deleted before the measurements, so no condition keeps limits for
        // measurements that are being removed.
        DeleteAllTargetLimits();

        Target.Measurements.DeleteAllItems();
    }

    /// <summary>
    /// Target must be non-null, since its measurements are read here. Nothing happens when there
    /// are no conditions or no target measurements.
    /// </summary>
    public void DeleteAllTargetLimits()
    {
        if (Conditions == null || !Conditions.Any() || Target.Measurements == null ||
            !Target.Measurements.Any())
        {
            return;
        }

        foreach (JobCondition condition in Conditions)
        {
            condition.DeleteTargetJobLimits();
        }
    }

    /// <summary>
    /// Puts deleted entries back into their visible collections at each level.
    /// ClearAllDeletedItemsAfterSuccessfulSave later removes them again and empties the deleted
    /// lists.
    /// </summary>
    public void AddDeletedItems()
    {
        Collection<JobCondition> deletedConditions = Conditions?.GetDeletedEntities();

        if (deletedConditions != null)
        {
            // Conditions are restored before their limits are processed, so the loop below also
            // reaches the limits of deleted conditions.
            Conditions.AddRange(deletedConditions);
        }

        if (Conditions != null)
        {
            foreach (JobCondition condition in Conditions)
            {
                Collection<JobLimit> jobLimits = condition.QcColorQualityLimits?.GetDeletedEntities();

                if (jobLimits != null)
                {
                    condition.QcColorQualityLimits.AddRange(jobLimits);
                }
            }
        }

        if (JobEvaluations != null)
        {
            JobEvaluations.AddRange(JobEvaluations.GetDeletedEntities());
        }

        if (Target != null)
        {
            if (Target.JobSequenceEvaluations != null)
            {
                Target.JobSequenceEvaluations.AddRange(Target.JobSequenceEvaluations.GetDeletedEntities());
            }

            if (Target.Measurements != null)
            {
                // Target measurements are restored before the loop, so their evaluations, limits
                // and ingredients are restored too.
                Target.Measurements.AddRange(Target.Measurements.GetDeletedEntities());

                foreach (JobMeasurement measurement in Target.Measurements)
                {
                    measurement.JobMeasurementEvaluations.AddRange(measurement.JobMeasurementEvaluations
                                                                               .GetDeletedEntities());

                    foreach (JobMeasurementEvaluation evaluation in measurement.JobMeasurementEvaluations)
                    {
                        Collection<TargetMeasurementJobLimit>
                            deletedLimits = evaluation?.Limits?.GetDeletedEntities();

                        if (deletedLimits != null)
                        {
                            evaluation.Limits.AddRange(deletedLimits);
                        }
                    }

                    // Recipe ingredients are restored only for correction job types.
                    if (JobType.IsCorrection)
                    {
                        if (measurement.MeasurementRecipe?.Ingredients != null)
                        {
                            measurement.MeasurementRecipe.Ingredients.AddRange(measurement.MeasurementRecipe
                                                                                          .Ingredients
                                                                                          .GetDeletedEntities());
                        }
                    }
                }
            }
        }

        if (JobSequences != null)
        {
            // Deleted sequences are restored first, then each sequence's evaluations and
            // measurements, then each measurement's evaluations and, for correction jobs, its
            // ingredients.
            JobSequences.AddRange(JobSequences.GetDeletedEntities());

            foreach (JobSequence jobSequence in JobSequences)
            {
                jobSequence.JobSequenceEvaluations.AddRange(jobSequence.JobSequenceEvaluations
                                                                       .GetDeletedEntities());

                jobSequence.Measurements.AddRange(jobSequence.Measurements.GetDeletedEntities());

                foreach (JobMeasurement measurement in jobSequence.Measurements)
                {
                    measurement.JobMeasurementEvaluations.AddRange(measurement.JobMeasurementEvaluations
                                                                              .GetDeletedEntities());

                    if (JobType.IsCorrection)
                    {
                        if (measurement.MeasurementRecipe?.Ingredients != null)
                        {
                            measurement.MeasurementRecipe.Ingredients.AddRange(measurement.MeasurementRecipe
                                                                                          .Ingredients
                                                                                          .GetDeletedEntities());
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// After a save, drops deleted items from each collection and clears its deleted list. Children
    /// are cleared before their parents within each branch; previous targets are forgotten as well.
    /// A substrate without a measurement is skipped.
    /// </summary>
    public void ClearAllDeletedItemsAfterSuccessfulSave()
    {
        if (Conditions != null)
        {
            foreach (JobCondition cond in Conditions)
            {
                // Limits are cleared on every condition before the conditions' own deleted entries
                // are removed.
                ManualTrackingCollection<JobLimit> limits = cond.QcColorQualityLimits;

                if (limits != null)
                {
                    foreach (JobLimit delete in limits.GetDeletedEntities())
                    {
                        limits.Remove(delete);
                    }

                    limits.ClearDeletedEntities();
                }
            }

            foreach (JobCondition delete in Conditions.GetDeletedEntities())
            {
                Conditions.Remove(delete);
            }

            Conditions.ClearDeletedEntities();
        }

        if (JobEvaluations != null)
        {
            foreach (JobEvaluation delete in JobEvaluations.GetDeletedEntities())
            {
                JobEvaluations.Remove(delete);
            }

            JobEvaluations.ClearDeletedEntities();
        }

        if (Target != null)
        {
            if (Target.JobSequenceEvaluations != null)
            {
                foreach (JobSequenceEvaluation delete in Target.JobSequenceEvaluations.GetDeletedEntities())
                {
                    Target.JobSequenceEvaluations.Remove(delete);
                }

                Target.JobSequenceEvaluations.ClearDeletedEntities();
            }

            if (Target.Measurements != null)
            {
                foreach (JobMeasurement delete in Target.Measurements.GetDeletedEntities())
                {
                    Target.Measurements.Remove(delete);
                }

                Target.Measurements.ClearDeletedEntities();

                foreach (JobMeasurement measurement in Target.Measurements)
                {
                    foreach (JobMeasurementEvaluation delete in measurement.JobMeasurementEvaluations
                                                                           .GetDeletedEntities())
                    {
                        measurement.JobMeasurementEvaluations.Remove(delete);
                    }

                    measurement.JobMeasurementEvaluations.ClearDeletedEntities();
                    // ClearDeletedOids is also called on each measurement, next to its evaluation
                    // lists.
                    measurement.ClearDeletedOids();

                    // Unlike AddDeletedItems, ingredient cleanup here does not depend on the job
                    // type.
                    if (measurement.MeasurementRecipe?.Ingredients != null)
                    {
                        foreach (JobRecipeIngredient delete in measurement.MeasurementRecipe.Ingredients
                                                                          .GetDeletedEntities())
                        {
                            measurement.MeasurementRecipe.Ingredients.Remove(delete);
                        }

                        measurement.MeasurementRecipe.Ingredients.ClearDeletedEntities();
                    }
                }
            }
        }

        if (Substrate?.Measurement != null)
        {
            foreach (JobMeasurementEvaluation delete in Substrate.Measurement.JobMeasurementEvaluations
                                                                 .GetDeletedEntities())
            {
                Substrate.Measurement.JobMeasurementEvaluations.Remove(delete);
            }

            Substrate.Measurement.JobMeasurementEvaluations.ClearDeletedEntities();
            Substrate.Measurement.ClearDeletedOids();
        }

        // The replaced-target oids are forgotten together with the other deleted-item bookkeeping.
        previousJobTargets.Clear();

        if (JobSequences != null)
        {
            foreach (JobSequence sequence in JobSequences)
            {
                // Inside each sequence, measurement evaluations and ingredients are cleared first,
                // then the measurements, then the sequence evaluations, and the sequences
                // themselves last.
                if (sequence.Measurements != null)
                {
                    foreach (JobMeasurement measurement in sequence.Measurements)
                    {
                        if (measurement?.JobMeasurementEvaluations != null)
                        {
                            foreach (JobMeasurementEvaluation delete in measurement.JobMeasurementEvaluations
                                                                                   .GetDeletedEntities())
                            {
                                measurement.JobMeasurementEvaluations.Remove(delete);
                            }

                            measurement.JobMeasurementEvaluations.ClearDeletedEntities();
                            measurement.ClearDeletedOids();
                        }

                        if (measurement?.MeasurementRecipe?.Ingredients != null)
                        {
                            foreach (JobRecipeIngredient delete in measurement.MeasurementRecipe.Ingredients
                                                                              .GetDeletedEntities())
                            {
                                measurement.MeasurementRecipe.Ingredients.Remove(delete);
                            }

                            measurement.MeasurementRecipe.Ingredients.ClearDeletedEntities();
                        }
                    }

                    foreach (JobMeasurement delete in sequence.Measurements.GetDeletedEntities())
                    {
                        sequence.Measurements.Remove(delete);
                    }

                    sequence.Measurements.ClearDeletedEntities();
                }

                if (sequence.JobSequenceEvaluations != null)
                {
                    foreach (JobSequenceEvaluation delete in sequence.JobSequenceEvaluations.GetDeletedEntities())
                    {
                        sequence.JobSequenceEvaluations.Remove(delete);
                    }

                    sequence.JobSequenceEvaluations.ClearDeletedEntities();
                }
            }

            foreach (JobSequence delete in JobSequences.GetDeletedEntities())
            {
                JobSequences.Remove(delete);
            }

            JobSequences.ClearDeletedEntities();
        }
    }


    /// <summary>
    /// Non-correction jobs always return an empty set. Otherwise the deleted recipe oids of target,
    /// sequence and substrate measurements are merged, and the HashSet drops duplicates.
    /// </summary>
    public HashSet<Guid> GetDeletedJobMeasurementRecipeOids()
    {
        if (!JobType.IsCorrection)
        {
            return [];
        }

        HashSet<Guid> targetDeletedMeasurementRecipeOids = new HashSet<Guid>();

        if (Target != null)
        {
            foreach (JobMeasurement jobMeasurement in Target.Measurements)
            {
                targetDeletedMeasurementRecipeOids.UnionWith(jobMeasurement.DeletedMeasurementRecipesOids);
            }
        }

        if (JobSequences != null)
        {
            foreach (JobSequence seq in JobSequences)
            {
                foreach (JobMeasurement jobMeasurement in seq.Measurements)
                {
                    targetDeletedMeasurementRecipeOids.UnionWith(jobMeasurement.DeletedMeasurementRecipesOids);
                }
            }
        }

        if (Substrate?.Measurement != null)
        {
            targetDeletedMeasurementRecipeOids.UnionWith(Substrate.Measurement.DeletedMeasurementRecipesOids);
        }


        return targetDeletedMeasurementRecipeOids;
    }

    /// <summary>
    /// Target and sequence measurements in Added or Deleted state are skipped; the substrate
    /// measurement is always included.
    /// </summary>
    public HashSet<Guid> GetDeletedMeasurementMetaDataOids()
    {
        HashSet<Guid> targetDeletedMetaDataOids = [];

        if (Target != null)
        {
            foreach (JobMeasurement jobMeasurement in Target.Measurements.Where(static i =>
                                                                                    i.TrackingState !=
                                                                                    TrackingState.Deleted &&
                                                                                    i.TrackingState !=
                                                                                    TrackingState.Added))
            {
                targetDeletedMetaDataOids.UnionWith(jobMeasurement.DeletedMeasurementMetaDataOids);
            }
        }

        if (JobSequences != null)
        {
            foreach (JobSequence seq in JobSequences)
            {
                foreach (JobMeasurement jobMeasurement in seq.Measurements.Where(static i =>
                                                                                     i.TrackingState !=
                                                                                     TrackingState.Deleted &&
                                                                                     i.TrackingState !=
                                                                                     TrackingState.Added))
                {
                    targetDeletedMetaDataOids.UnionWith(jobMeasurement.DeletedMeasurementMetaDataOids);
                }
            }
        }

        if (Substrate?.Measurement != null)
        {
            targetDeletedMetaDataOids.UnionWith(Substrate.Measurement.DeletedMeasurementMetaDataOids);
        }

        return targetDeletedMetaDataOids;
    }

    /// <summary>
    /// Unlike the metadata variant, measurements of every tracking state are included.
    /// </summary>
    public HashSet<Guid> GetDeletedMeasurementDataOids()
    {
        HashSet<Guid> targetDeletedMeasurementDataOids = [];

        if (Target != null)
        {
            foreach (JobMeasurement jobMeasurement in Target.Measurements)
            {
                targetDeletedMeasurementDataOids.UnionWith(jobMeasurement.DeletedMeasurementDataOids);
            }
        }

        if (JobSequences != null)
        {
            foreach (JobSequence seq in JobSequences)
            {
                foreach (JobMeasurement jobMeasurement in seq.Measurements)
                {
                    targetDeletedMeasurementDataOids.UnionWith(jobMeasurement.DeletedMeasurementDataOids);
                }
            }
        }

        if (Substrate?.Measurement != null)
        {
            targetDeletedMeasurementDataOids.UnionWith(Substrate.Measurement.DeletedMeasurementDataOids);
        }

        return targetDeletedMeasurementDataOids;
    }

    /// <summary>
    /// Returns the oids of conditions on the deleted list, or an empty set when there are none.
    /// </summary>
    public HashSet<Guid> GetDeletedConditionOids()
    {
        var targetDeletedConditionsOids = new HashSet<Guid>();

        if (Conditions != null)
        {
            targetDeletedConditionsOids.UnionWith(Conditions.GetDeletedEntities().Select(static i => i.Oid));
        }

        return targetDeletedConditionsOids;
    }

    /// <summary>
    /// Collects the oids of sequences on the JobSequences deleted list.
    /// </summary>
    public HashSet<Guid> GetDeletedJobSequenceOids()
    {
        var targetDeletedConditionsOids = new HashSet<Guid>();

        if (Conditions != null)
        {
            targetDeletedConditionsOids.UnionWith(JobSequences.GetDeletedEntities().Select(static i => i.Oid));
        }

        return targetDeletedConditionsOids;
    }

    public void SetConvenienceProperties()
    {
        SetConvenienceProperties(this);
    }

    /// <summary>
    /// Re-sorts target measurements by Id, clearing the collection with ClearIKnowWhatIAmDoing and
    /// adding them back; OrderBy is stable, so equal Ids keep their order.
    /// </summary>
    public void OrderTargetJobMeasurements()
    {
        if (Target == null)
        {
            return;
        }

        List<JobMeasurement> jobMeasurement = Target.Measurements.OrderBy(static i => i.Id).ToList();
        Target.Measurements.ClearIKnowWhatIAmDoing();

        Target.Measurements.AddRange(jobMeasurement);
    }

    /// <summary>
    /// Restores back-links throughout the graph: job evaluations, sequences, measurements and their
    /// evaluations, and the substrate measurement's JobSubstrate. Every collection is null-checked,
    /// and a null job is ignored.
    /// </summary>
    private static void SetConvenienceProperties(ColorQuality colorQuality)
    {
        if (colorQuality == null)
        {
            return;
        }

        if (colorQuality.JobEvaluations != null)
        {
            foreach (JobEvaluation jobEvaluation in colorQuality.JobEvaluations)
            {
                jobEvaluation.ColorQuality = colorQuality;
            }
        }

        if (colorQuality.JobSequences != null)
        {
            foreach (JobSequence sequence in colorQuality.JobSequences)
            {
                sequence.ColorQuality = colorQuality;

                if (sequence.Measurements != null)
                {
                    foreach (JobMeasurement measurement in sequence.Measurements)
                    {
                        measurement.JobSequence = sequence;

                        if (measurement.JobMeasurementEvaluations != null)
                        {
                            foreach (JobMeasurementEvaluation evaluation in measurement.JobMeasurementEvaluations)
                            {
                                evaluation.JobMeasurement = measurement;
                            }
                        }
                    }
                }
            }
        }

        if (colorQuality.Target != null)
        {
            colorQuality.Target.ColorQuality = colorQuality;

            foreach (JobMeasurement measurement in colorQuality.Target.Measurements)
            {
                measurement.JobSequence = colorQuality.Target;

                if (measurement.JobMeasurementEvaluations != null)
                {
                    foreach (JobMeasurementEvaluation evaluation in measurement.JobMeasurementEvaluations)
                    {
                        evaluation.JobMeasurement = measurement;
                    }
                }
            }
        }

        if (colorQuality.Substrate?.Measurement != null)
        {
            JobMeasurement jobMeasurement = colorQuality.Substrate.Measurement;
            jobMeasurement.JobSubstrate = colorQuality.Substrate;

            if (jobMeasurement.JobMeasurementEvaluations != null)
            {
                foreach (JobMeasurementEvaluation evaluation in jobMeasurement.JobMeasurementEvaluations)
                {
                    evaluation.JobMeasurement = jobMeasurement;
                }
            }
        }
    }

    /// <summary>
    /// Plain persisted auto-property with no logic; no member here uses it.
    /// </summary>
    [Obsolete("It has been decided to use a ColormatchTemplate per Target, so this is obsolete now.")]
    [ModelProperty(PropertyAlias = "CoTeOi")]
    public Guid? ObsoleteColormatchTemplateOid { get; set; }

    public event RecipePredictionChangedEventHandler RecipePredictionChanged;

    /// <summary>
    /// Every prediction change sets ModificationDate before the handlers run.
    /// </summary>
    public void RaiseRecipePredictionChangedEvent(
        RecipePredictionChangedEventArgs recipePredictionChangedEventArgs)
    {
        ModificationDate = DateTime.UtcNow;

        RecipePredictionChanged?.Invoke(recipePredictionChangedEventArgs);
    }

    public event SelectedJobSequenceChangedEventHandler SequenceChanged;

    /// <summary>
    /// ModificationDate changes only outside a view switch and outside main-view initialization, so
    /// merely switching or opening views leaves it alone; handlers are invoked in every case.
    /// </summary>
    public void RaiseSequenceChangedEvent(SelectedJobSequenceChangedEventArgs sequenceChangedEventArgs)
    {
        if (false == ColorQualityViewSwitchContext.IsViewSwitch && false == ColorQualityMainViewInitContext.IsActive)
        {
            ModificationDate = DateTime.UtcNow;
        }

        SequenceChanged?.Invoke(sequenceChangedEventArgs);
    }

    public void SetReverseNavigationProperties()
    {
        SetReverseNavigationProperties(this);
    }

    /// <summary>
    ///     Sets the reverse navigation properties of the colorQuality so that ComputeContext.FromColorQuality works
    ///     independently of the context.
    /// </summary>
    private static void SetReverseNavigationProperties(ColorQuality colorQuality)
    {
        // Compared with SetConvenienceProperties, this sets no links on job evaluations or
        // JobSubstrate and assumes the measurement and evaluation collections are non-null.
        if (colorQuality.JobSequences != null)
        {
            foreach (JobSequence sequence in colorQuality.JobSequences)
            {
                sequence.ColorQuality = colorQuality;

                foreach (JobMeasurement measurement in sequence.Measurements)
                {
                    measurement.JobSequence = sequence;

                    foreach (JobMeasurementEvaluation evaluation in measurement.JobMeasurementEvaluations)
                    {
                        evaluation.JobMeasurement = measurement;
                    }
                }
            }
        }

        if (colorQuality.Target != null)
        {
            colorQuality.Target.ColorQuality = colorQuality;

            foreach (JobMeasurement measurement in colorQuality.Target.Measurements)
            {
                measurement.JobSequence = colorQuality.Target;

                foreach (JobMeasurementEvaluation evaluation in measurement.JobMeasurementEvaluations)
                {
                    evaluation.JobMeasurement = measurement;
                }
            }
        }

        if (colorQuality.Substrate?.Measurement != null)
        {
            foreach (JobMeasurementEvaluation evaluation in colorQuality.Substrate.Measurement
                                                                        .JobMeasurementEvaluations)
            {
                evaluation.JobMeasurement = colorQuality.Substrate.Measurement;
            }
        }
    }

    /// <summary>
    /// Walks backwards so RemoveAt does not skip items, and removes only properties that are Added
    /// and have an empty PropertyTypeId. It then does the same on the substrate measurement, target
    /// and sequences.
    /// </summary>
    public void RemoveInvalidProperties()
    {
        for (int i = Properties.Count - 1;
             i >= 0;
             i--)
        {
            Property property = Properties[i];

            if (string.IsNullOrEmpty(property.PropertyTypeId) && property.TrackingState == TrackingState.Added)
            {
                Properties.RemoveAt(i);
            }
        }

        Substrate?.Measurement?.RemoveInvalidProperties();
        Target?.RemoveInvalidProperties();

        if (JobSequences != null)
        {
            foreach (JobSequence sequence in JobSequences)
            {
                sequence.RemoveInvalidProperties();
            }
        }
    }

    public List<JobMeasEvalAttributeContext> GetTargetContexts(JobEvaluation jobEvaluation)
    {
        return GetTargetContexts(jobEvaluation, this);
    }

    /// <summary>
    /// The null check goes through the evaluation's own job, but the loop walks colorQuality's
    /// target. For each target measurement it finds the condition that fits the evaluation,
    /// throwing InvalidOperationException if none does, and returns one context per measurement in
    /// order. Example: 3 target measurements give 3 contexts.
    /// </summary>
    private static List<JobMeasEvalAttributeContext> GetTargetContexts(JobEvaluation jobEvaluation, ColorQuality colorQuality)
    {
        List<JobMeasEvalAttributeContext> list = [];

        if (jobEvaluation?.ColorQuality?.Target?.Measurements == null)
        {
            return list;
        }

        foreach (JobMeasurement targetMeasurement in colorQuality.Target.Measurements)
        {
            var condition = colorQuality.Conditions?.FirstOrDefault(i => i.FitsEvaluationFilter(jobEvaluation)) ??
                            throw new InvalidOperationException($"Could not find the condition ({jobEvaluation.ConditionOid}) for JobEvaluation ({jobEvaluation.Oid}) on Job ({colorQuality.Oid}).");

            JobMeasEvalAttributeContext context = targetMeasurement.GetOrCreateEvaluation(condition)
                                                                   .AttributeContext;


            list.Add(context);
        }

        return list;
    }

    /// <summary>
    /// Returns an empty dictionary when Properties is null, even though the entries come from
    /// DomainCustomProperties. Entries with a null Type are skipped, a null PropertyTypeId becomes
    /// an empty key, and a repeated key makes Dictionary.Add throw ArgumentException. A new
    /// dictionary is built on each read.
    /// </summary>
    [TransientAttribute(PropertyAlias = "CQCuPr")]
    public Dictionary<string, CustomPropertyReadWriteModel> CustomPropertiesAsReadWrite
    {
        get
        {
            var model = new Dictionary<string, CustomPropertyReadWriteModel>();

            if (Properties == null)
            {
                return [];
            }

            foreach (ColorQualityDomainCustomProperty customProperty1 in DomainCustomProperties
                                                                        .Where(static i => i.Type != null))
            {
                model.Add(customProperty1.PropertyTypeId ?? "",
                          new CustomPropertyReadWriteModel(customProperty1.Type, customProperty1.PropertyValue ?? ""));
            }

            return model;
        }
    }

    /// <summary>
    /// Unlike the read-write view, entries with a null Type are included, with an empty label;
    /// duplicate keys throw the same way.
    /// </summary>
    [TransientAttribute(PropertyAlias = "CQCuPrAsSt")]
    public Dictionary<string, CustomPropertyReadOnlyModel> CustomPropertiesAsReadOnly
    {
        get
        {
            var model = new Dictionary<string, CustomPropertyReadOnlyModel>();

            if (Properties == null)
            {
                return [];
            }

            foreach (ColorQualityDomainCustomProperty customProperty1 in DomainCustomProperties)
            {
                model.Add(customProperty1.PropertyTypeId ?? "",
                          new CustomPropertyReadOnlyModel(customProperty1.Type?.DisplayLabel() ?? "",
                                                          customProperty1.DisplayValue()));
            }

            return model;
        }
    }

    /// <summary>
    /// Creates the collection through the setter when it is null, then appends without any
    /// duplicate check.
    /// </summary>
    public void AddProperty(Property property)
    {
        if (Properties == null)
        {
            Properties = [];
        }

        Properties.Add(property);
    }

    #endregion
}
