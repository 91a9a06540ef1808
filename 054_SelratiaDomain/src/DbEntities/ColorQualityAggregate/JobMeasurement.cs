using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Attributes;
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Services.Job;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Domain.Tracking;
using Selratia.Domain.Tuples;
using Selratia.Framework.Architecture;
using Selratia.Framework.SequentialGuids;
using Selratia.Produce.Cq.Entities.Common.Enums;
using Selratia.Spectrometer.Abstractions.Constants;
using Newtonsoft.Json;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate;

/// <summary>
///     JobMeasurement class.
///     Main class of a JobMeasurement.
/// </summary>
public class JobMeasurement : ModelBase, ICloneableDetailEntity, IPreviewJobMeasurement,
    IEntityWithCustomPropertyRelation, IHasColorPreviewReadonly, INameable, IHasNameReadonly, ICanGetDefaultSpectrum // INameable: used by the services; the last two: used by the web UI
{
    private static readonly IJobMeasurementEvaluationFactory JobMeasurementEvaluationFactory
        = ServiceLocator.ObjectFactory.Create<IJobMeasurementEvaluationFactory>();

    private static readonly IColorQualityService ColorQualityService =
        ServiceLocator.ObjectFactory.Create<IColorQualityService>();

    private static readonly IColibriLoggerSingleton Logger =
        ServiceLocator.ObjectFactory.Create<IColibriLoggerSingleton>();

    /// <summary>
    /// Parent sequence; ColorPreview and TargetMeasurement both navigate through it, so while it is
    /// null neither can resolve.
    /// </summary>
    private AbstractJobSequence jobSequence;
    private Guid? jobSequenceOid;

    private string businessId;
    private Selratia.Domain.Constants.MeasurementClassification classification;

    #region cached properties

    private JobMeasurementMetaData jobMeasurementMetaData;
    private JobMeasurementRecipe measurementRecipe;
    private JobMeasurementData jobMeasurementData;
    private Attributes.AttributeContextImplementation.JobMeasAttributeContext
        attributeContext;

    private string colorPreview = string.Empty; // do not use directly, use ColorPreview

    private DateTime creationDate = DateTime.UtcNow;

    private DateTime? modificationDate = DateTime.UtcNow;

    private double? concentration;

    private double? thickness;

    private Constants.SeSampleKind? kubelkaMunkBoundaryCondition;

    #endregion

    /// <summary>
    ///     Values that do not get serialized, since they are not an actual member of this aggregate.
    ///     This is our way to implement some kind of domino effect.
    /// </summary>
    private HashSet<Guid> deletedMeasurementDataOids = new();

    private HashSet<Guid> deletedMeasurementRecipeOids = new();

    private HashSet<Guid> deletedMeasurementMetaDataOids = new();

    private readonly ManualTrackingCollection<JobMeasurementEvaluation> jobMeasurementEvaluations = new();

    private ManualTrackingCollection<Property> properties = new();

    private List<ColorQualityJobMeasurementDomainCustomProperty> domainCustomProperties = new();

    [ReverseNavigationProperty(PropertyAlias = "JoSe")]
    public AbstractJobSequence JobSequence
    {
        get => jobSequence;
        set => SetValuePersistent(ref jobSequence, value);
    }

    [ModelProperty(PropertyAlias = "QcSaId")]
    public Guid? JobSequenceOid
    {
        get => jobSequenceOid;
        set => SetValuePersistent(ref jobSequenceOid, value);
    }

    [DoNotSerializeToUi]
    [NotMapped]
    [Newtonsoft.Json.JsonIgnore]
    [Transient(PropertyAlias = "AtCo")]
    public Attributes.AttributeContextImplementation.JobMeasAttributeContext AttributeContext
    {
        get
        {
            // Built lazily on first access. ClearAttributeContexts resets this field to null, so
            // the next read creates a fresh context bound to this measurement.
            if (attributeContext == null)
            {
                attributeContext = ServiceLocator.ObjectFactory.Create<JobMeasAttributeContext>();
                attributeContext.Initialize(this, null);
            }

            return attributeContext;
        }
        private set => SetValue(ref attributeContext, value);
    }

    [ModelProperty(PropertyAlias = "CrDa")]
    public DateTime CreationDate
    {
        get => creationDate;
        set => SetValuePersistent(ref creationDate, value);
    }

    [ModelProperty(PropertyAlias = "MoDa")]
    public DateTime? ModificationDate
    {
        get => modificationDate;
        set => SetValuePersistent(ref modificationDate, value);
    }

    [ModelProperty(PropertyAlias = "Co")]
    public double? Concentration
    {
        get => concentration;
        set => SetValuePersistent(ref concentration, value);
    }

    [ModelProperty(PropertyAlias = "Th")]
    public double? Thickness
    {
        get => thickness;
        set => SetValuePersistent(ref thickness, value);
    }

    /// <summary>
    ///     Returns the color preview. It is calculated from the default condition of the color quality the first time
    ///     it is accessed while no preview exists yet.
    /// </summary>
    [DoNotSerializeToUi]
    [Transient(PropertyAlias = "CoPr")]
    public string ColorPreview
    {
        get
        {
            // An empty measurement always yields an empty preview and overwrites any cached or
            // temporary value, so no evaluation is ever created for it.
            if (HasEmptyMeasurement())
            {
                colorPreview = string.Empty;
            }
            else if (string.IsNullOrEmpty(colorPreview))
            {
                var conditionExtension = JobSequence?.ColorQuality?.DefaultCondition;
                if (conditionExtension != null)
                {
                    // This can append a new evaluation to JobMeasurementEvaluations as a side
                    // effect of reading the property.
                    CalculateColorPreviewForCondition(conditionExtension);
                }
            }

            return colorPreview;
        }
    }

    /// <summary>
    /// Contains the "temporary" updated color preview based on user adjustments of the wavelength adjustments
    /// This overrides ColorPreview, if its not null or empty
    /// </summary>
    [Transient(PropertyAlias = "TeCoPr")]
    public string TemporaryColorPreview => temporaryColorPreview;

    private string temporaryColorPreview;

    /// <summary>
    /// Sets a new temporary color preview for the current evaluation, without writing it into the database
    /// This is used when the user adjusts wavelenght results
    /// </summary>
    public void SetTempColorPreviewForCondition(string tempColorPreview)
    {
        // Overwrites the cached preview as well, so ColorPreview returns the temporary value until
        // it is replaced or cleared.
        colorPreview = tempColorPreview;
        
        // Also set the TemporaryColorPreview for specific evaluation
        temporaryColorPreview = tempColorPreview;
    }

    public void CalculateColorPreviewForCondition(IEvaluation condition)
    {
        try
        {
            // When no existing evaluation fits the condition, one is created and added, so a
            // failed calculation can still leave a new evaluation behind.
            var colorEvaluation = GetOrCreateEvaluation(condition);

            colorPreview = colorEvaluation.ColorPreview;
        }
        catch (Exception ex)
        {
            //basically, something failed (calc or whatever, it is not important.)
            Logger.Error(ex);
            // Any failure resets the cache to empty, so the next ColorPreview read tries the
            // calculation again instead of keeping a stale value.
            colorPreview = "";
        }
    }

    [ModelProperty(PropertyAlias = "Cl")]
    public MeasurementClassification Classification
    {
        get => classification;
        set => SetValuePersistent(ref classification, value);
    }

    [Transient]
    public MeasurementClassificationType ClassificationType
        => MeasurementClassificationType.FromEnumOrDefault(Classification);

        
    /// <summary>
    ///     Finds an evalutation by the Id of the provided condition. When none is found, it creates a new one and appends it to
    ///     the JobMeasurementEvalutions.
    /// </summary>
    /// <param name="colorCondition"></param>
    /// <returns></returns>
    public JobMeasurementEvaluation GetOrCreateEvaluation(IEvaluation colorCondition)
    {
        Check.NullCheck(colorCondition, "colorCondition");

        // Matching goes by FitsFilter and not by condition oid. The first match wins, so when
        // several evaluations fit the filter, the earliest one in the collection is returned.
        var evaluation = GetEvaluationWhichFitsFilter(colorCondition) ?? CreateEvaluation(colorCondition);
        return evaluation;
    }

    /// <summary>
    ///     Tries to get the color evaluation for the condition oid of the given condition OR (if the condition is not yet
    ///     in the this measurement) creates a new one.
    /// </summary>
    /// <param name="colorCondition"></param>
    /// <returns>
    ///     A color evaluation with the condition oid of the given condition from "this.JobMeasurementEvaluations". When none
    ///     was found, a new one is created and added.
    /// </returns>
    public JobMeasurementEvaluation GetByOidOrCreateEvaluation(IEvaluation colorCondition)
    {
        Check.NullCheck(colorCondition, "colorCondition");

        // Matching goes by ConditionOid only. Unlike GetOrCreateEvaluation, an evaluation that
        // fits the filter under a different oid is not reused and a new one is created.
        var evaluation = GetEvaluation(colorCondition.ConditionOid) ?? CreateEvaluation(colorCondition);
        return evaluation;
    }

    private JobMeasurementEvaluation GetEvaluationWhichFitsFilter(IEvaluation colorCondition)
        => JobMeasurementEvaluations
            .FirstOrDefault(x => x
                .FitsFilter(colorCondition));

    private JobMeasurementEvaluation GetEvaluation(Guid conditionOid)
        => JobMeasurementEvaluations
            .FirstOrDefault(j => j.ConditionOid.Equals(conditionOid));

    private JobMeasurementEvaluation CreateEvaluation(IEvaluationConditionWithConditionOidAndName condition)
    {
        var jobMeasurementEvaluation = JobMeasurementEvaluationFactory.Create(this, condition);
        // Creation always appends, so repeated calls with conditions that never match keep growing
        // the collection.
        AddMeasurementEvaluation(jobMeasurementEvaluation);
        return jobMeasurementEvaluation;
    }

    [ModelProperty(PropertyAlias = "RaDa")]
    [Obsolete("Please use method 'SetJobMeasurementData()' or 'GetDataAs<T>' for this! The property itself is not obsolete, we just use it for warnings.")]
    public virtual JobMeasurementData JobMeasurementData
    {
        get => jobMeasurementData;
        set => SetValue(ref jobMeasurementData, value);
    }

    /// <summary>
    ///     Values that do not get serialized, since they are not an actual member of this aggregate.
    ///     This is our way to implement some kind of domino effect.
    /// </summary>
    [DoNotSerializeToUi]
    [InterAggregateProperty(PropertyAlias = "DeMeDa")]
    public HashSet<Guid> DeletedMeasurementDataOids
    {
        get => deletedMeasurementDataOids;
        set => deletedMeasurementDataOids = value;
    }

    [ModelProperty(PropertyAlias = "MeRe")]
    public virtual JobMeasurementRecipe MeasurementRecipe
    {
        get => measurementRecipe;
        set => SetValue(ref measurementRecipe, value);
    }

    public void SetJobMeasurementRecipe(JobMeasurementRecipe newMeasurementRecipe)
    {
        // Records the old recipe oid for the delete cascade before it is replaced. Passing null
        // clears the recipe but still records the old oid.
        if (MeasurementRecipe != null)
        {
            deletedMeasurementRecipeOids.Add(MeasurementRecipe.Oid);
        }

        MeasurementRecipe = newMeasurementRecipe;
        // The recipe takes over this measurement's Oid, so it is keyed one to one with the
        // measurement.
        MeasurementRecipe?.SetOid(Oid);
    }

    [DoNotSerializeToUi]
    [InterAggregateProperty(PropertyAlias = "DeMeRe")]
    public HashSet<Guid> DeletedMeasurementRecipesOids
    {
        get => deletedMeasurementRecipeOids;
        set => deletedMeasurementRecipeOids = value;
    }

    [ModelProperty(PropertyAlias = "Id")]
    public int Id
    {
        get => id;
        set => SetValuePersistent(ref id, value);
    }

    /// <summary>
    /// -1 marks an Id that has not been assigned. TargetMeasurement looks up the target by this Id.
    /// </summary>
    private int id = -1;

    [ModelProperty(PropertyAlias = "InIn")]
    [Obsolete("Please use method 'SetJobMeasurementMetaData()' or 'GetMetaDataAs<T>' for this! The property itself is not obsolete, we just use it for warnings.")]
    public virtual JobMeasurementMetaData JobMeasurementMetaData
    {
        get => jobMeasurementMetaData;
        set => SetValue(ref jobMeasurementMetaData, value);
    }

    /// <summary>
    ///     Values that do not get serialized, since they are not an actual member of this aggregate.
    ///     This is our way to implement some kind of domino effect.
    /// </summary>
    [DoNotSerializeToUi]
    [InterAggregateProperty(PropertyAlias = "DeMeTa")]
    public HashSet<Guid> DeletedMeasurementMetaDataOids
    {
        get => deletedMeasurementMetaDataOids;
        set => deletedMeasurementMetaDataOids = value;
    }

    [Transient]
    public string TransientFactsConditionDisplayString
        => GetDataAs<AbstractJobMeasurementData>()?.FactsDisplayString();

    [ModelProperty(PropertyAlias = "CoSt")]
    public virtual ColorStandard ColorStandard
    {
        get => colorStandard;
        set => SetValue(ref colorStandard, value);
    }

    private ColorStandard colorStandard;

    public void SetColorStandard(ColorStandard newColorStandard)
    {
        ColorStandard = newColorStandard;

        // Null clears the standard without back-linking. A non-null standard receives this
        // measurement as its owner and shares its Oid.
        if (newColorStandard != null)
        {
            newColorStandard.JobMeasurement = this;
            newColorStandard.Oid = Oid;
        }
    }

    [ModelProperty(PropertyAlias = "MeEv")]
    public ManualTrackingCollection<JobMeasurementEvaluation> JobMeasurementEvaluations => jobMeasurementEvaluations;

    /// <summary>
    /// Gets a value indicating whether this instance has an over black measurement, i.e. a default over black spectrum.
    /// </summary>
    [Transient(PropertyAlias = "HaOvBlMe")]
    public bool HasOverBlackMeasurement
        => GetDataAs<AbstractJobMeasurementData>()?.GetDefaultOverblackSpectrum() != null;
        
    /// <summary>
    ///     Returns the value of the JobMeasurementMetaData cast to the specific type <typeparamref name="T" />
    /// </summary>
    /// <typeparam name="T">The type the value should be cast to.</typeparam>
    /// <returns>
    ///     The value of the JobMeasurementMetaData cast to the specific type <typeparamref name="T" />
    /// </returns>
    public T GetMetaData<T>() where T : AbstractJobMeasurementMetaData
        => JobMeasurementMetaData?.MetaData as T;

    public void DeleteEvaluations()
    {
        JobMeasurementEvaluations.DeleteAllItems();
    }

    /// <summary>
    /// Passes the export uncoupling on to the measurement's evaluations and properties.
    /// </summary>
    public void UncoupleItemsForExport()
    {
        foreach (var evaluation in JobMeasurementEvaluations)
        {
            evaluation.UncoupleItemsForExport();
        }

        foreach (var property in Properties)
        {
            property.UncoupleItemsForExport();
        }
    }

    public virtual void SetTrackingStateToDeleted()
    {
        TrackingState = TrackingState.Deleted;
        // Cascades the deleted state to every owned child. The deleted-oid sets are left
        // untouched.
        JobMeasurementData?.SetTrackingStateToDeleted();

        foreach (var evaluation in JobMeasurementEvaluations)
        {
            evaluation.SetTrackingStateToDeleted();
        }

        JobMeasurementMetaData?.SetTrackingStateToDeleted();
        ColorStandard?.SetTrackingStateToDeleted();
        MeasurementRecipe?.SetTrackingStateToDeleted();

        foreach (var property in Properties)
        {
            property.SetTrackingStateToDeleted();
        }
    }

    [ReverseNavigationProperty(PropertyAlias = "JoSu")]
    public JobSubstrate JobSubstrate
    {
        get => jobSubstrate;
        set => SetValuePersistent(ref jobSubstrate, value);
    }

    /// <summary>
    ///     The name to use if the entity has no real defined name.
    /// </summary>
    [Transient(PropertyAlias = "DeNa")]
    public string DerivedName
    {
        get
        {
            EnsureDerivedNameExists();
            return derivedName;
        }
    }

    private string derivedName = string.Empty;

    /// <summary>
    ///     Name of this measurement. The name can be used to identify the measurement based on the given properties.
    /// </summary>
    [ModelProperty(PropertyAlias = "Na")]
    public string Name
    {
        // A null or whitespace stored name falls back to DerivedName, which calls the service on
        // every read. GetRealName returns the stored value without this fallback.
        get => string.IsNullOrWhiteSpace(name) //when name is null: always create all derived names
            ? DerivedName
            : name;
        set => SetValuePersistent(ref name, value);
    }

    public string GetRealName()
    {
        return name;
    }

    [ModelProperty(PropertyAlias = "Me")]
    public string Memo
    {
        get => memo;
        set => SetValuePersistent(ref memo, value);
    }

    private string name;
    private string memo;
    private JobSubstrate jobSubstrate;


    [ModelProperty(PropertyAlias = "KuMu")]
    public Constants.SeSampleKind? KubelkaMunkBoundaryCondition
    {
        get => kubelkaMunkBoundaryCondition;
        set => SetValuePersistent(ref kubelkaMunkBoundaryCondition, value);
    }

    public Constants.SeSampleKind GetKubelkaMunkBoundaryConditionOrDefault()
    {
        // Without a stored value, this returns the enum's zero value.
        return KubelkaMunkBoundaryCondition.GetValueOrDefault();
    }

    [ModelProperty(PropertyAlias = "BuId")]
    public string BusinessId
    {
        get => businessId;
        set => SetValuePersistent(ref businessId, value);
    }


    [DoNotSerializeToUi]
    [Transient(PropertyAlias = "TaMe")]
    public JobMeasurement TargetMeasurement
        => JobSequence?.ColorQuality?.Target?.GetById(Id);

    [DoNotSerializeToUi] [Transient(PropertyAlias="CoSu")]
    public List<RecipeCorrectionSuggestion> CorrectionSuggestions { get; set; }

    /// <summary>
    ///     CUSTOM PROPERTIES: Contains all custom properties assigned to this measurement
    /// </summary>
    [ModelProperty(PropertyAlias = "P")]
    public virtual ManualTrackingCollection<Property> Properties
    {
        get => properties;
        set => SetValue(ref properties, value);
    }

    /// <summary>
    /// WARNING: this only used to communicate custom properties with derivatives of Colorhub
    /// </summary>
    [Transient(PropertyAlias = "DP")]
    public virtual List<ColorQualityJobMeasurementDomainCustomProperty> DomainCustomProperties
    {
        get => domainCustomProperties;
        set => SetValue(ref domainCustomProperties, value);
    }

    /// <summary>
    ///     Adds all Evaluations
    /// </summary>
    public void AddMeasurementEvaluations(IList<JobMeasurementEvaluation> newJobMeasurementEvaluations)
    {
        Check.ArgumentNullCheck(newJobMeasurementEvaluations, "newJobMeasurementEvaluations");

        foreach (var evaluation in newJobMeasurementEvaluations)
        {
            AddMeasurementEvaluation(evaluation);
        }
    }

    public void AddMeasurementEvaluation(JobMeasurementEvaluation newJobMeasurementEvaluation)
    {
        newJobMeasurementEvaluation.SetJobMeasurement(this);
        JobMeasurementEvaluations.Add(newJobMeasurementEvaluation);
    }

    public TData GetDataAs<TData>() where TData : AbstractJobMeasurementData
    {
        return JobMeasurementData?.Data as TData;
    }

    public void SetJobMeasurementData(JobMeasurementData newJobMeasurementData)
    {
        if (newJobMeasurementData == null)
        {
            // Data is mandatory; unlike metadata and recipe, null is rejected.
            throw new ArgumentNullException(nameof(newJobMeasurementData),
                                            "JobMeasurementData is always required!");
        }

        if (JobMeasurementData != null)
        {
            // Adds this measurement's Oid, not the old data object's Oid. That is the same value,
            // because data always takes the measurement's Oid in the line below.
            DeletedMeasurementDataOids.Add(Oid);
        }

        JobMeasurementData = newJobMeasurementData;
        newJobMeasurementData.Oid = Oid;
    }

    public TMetaData GetMetaDataAs<TMetaData>() where TMetaData : AbstractJobMeasurementMetaData
    {
        return JobMeasurementMetaData?.MetaData as TMetaData;
    }

    public void SetJobMeasurementMetaData(JobMeasurementMetaData newJobMeasurementMetaData)
    {
        // The record is gated on JobMeasurementData and not on the existing metadata, so the Oid
        // is recorded whenever data is present, even if there was no previous metadata.
        if (JobMeasurementData != null)
        {
            deletedMeasurementMetaDataOids.Add(Oid);
        }

        JobMeasurementMetaData = newJobMeasurementMetaData;

        if (newJobMeasurementMetaData == null)
        {
            return;
        }

        newJobMeasurementMetaData.Oid = Oid;
    }

    public void CreateNewGuids(bool setTrackingStateAdded)
    {
        CreateNewGuids(SequentialGuidCreator.NewGuid(), setTrackingStateAdded);
    }

    /// <summary>
    /// This method should be internal but some tests uses it. Please do not use it, use CreateNewGuids(bool setTrackingStateAdded) instead
    /// </summary>
    /// <param name="newGuid"></param>
    /// <param name="setTrackingStateAdded"></param>
    internal void CreateNewGuids(Guid newGuid, bool setTrackingStateAdded)
    {
        // Cached contexts are cleared first so none stays bound to the identity about to change.
        ClearAttributeContexts();
        
        // Owned one-to-one children receive the same newGuid, keeping their shared-key relation
        // with the measurement.
        JobMeasurementData?.CreateNewGuids(newGuid, setTrackingStateAdded);
        JobMeasurementMetaData?.CreateNewGuids(newGuid, setTrackingStateAdded);
        ColorStandard?.CreateNewGuids(newGuid, setTrackingStateAdded);
        MeasurementRecipe?.CreateNewGuids(newGuid, setTrackingStateAdded);
       
        foreach (var evaluation in JobMeasurementEvaluations)
        {
            // Evaluations and properties get their own new ids. Only their foreign keys are
            // pointed at newGuid.
            evaluation.CreateNewGuids(setTrackingStateAdded);
            evaluation.JobMeasurementOid = newGuid;
        }

        foreach (var property in Properties)
        {
            property.CreateNewGuids(setTrackingStateAdded);
            property.RecordOid = newGuid;
            property.JobMeasurementOid = newGuid;
        }

        // Oid is assigned last, after every child already refers to newGuid.
        Oid = newGuid;

        if (setTrackingStateAdded)
        {
            TrackingState = TrackingState.Added;
        }
    }

    private void EnsureDerivedNameExists()
    {
        // Recomputed on every access; there is no caching despite the backing field.
        derivedName = ColorQualityService.GetMeasurementName(this);
    }

    /// <summary>
    ///     Gets the default spectrum as a double array containing the values of the spectrum of the initial measurement,
    ///     regardless of being SCE or SPIN.
    /// </summary>
    /// <returns>A double array containing the values of the spectrum of the initial measurement.</returns>
    public double[] DefaultSpectrum()
    {
        return GetDataAs<AbstractJobMeasurementData>()?.GetDefaultOverwhiteSpectrum();
    }

    public BandpassCorrectedState GetBandpassCorrectedState()
    {
        var quality = GetDataAs<AbstractJobMeasurementData>()?.BandpassCorrectedState;
        // A missing data object or a null state falls back to the enum default before the
        // conversion.
        return quality.GetValueOrDefault().ConvertToSpectrometer();
    }

    /// <summary>
    ///     Clears all AttributeContexts of whole aggregate
    /// </summary>
    public void ClearAttributeContexts()
    {
        foreach (var measurementEvaluation in JobMeasurementEvaluations)
        {
            measurementEvaluation.ClearAttributeContexts();
        }

        // Only evaluations and this measurement are cleared. Other children are not visited here.
        attributeContext = null;
    }

    public void ClearDeletedOids()
    {
        deletedMeasurementDataOids.Clear();
        deletedMeasurementMetaDataOids.Clear();
        deletedMeasurementRecipeOids.Clear();
    }

    public void AddCustomProperties(params ColorQualityJobMeasurementDomainCustomProperty[] p)
    {
        foreach (var pp in p)
        {
            // Links each property to the current Oid. A later CreateNewGuids does not update
            // DomainCustomProperties.
            pp.JobMeasurementOid = Oid;
            DomainCustomProperties.Add(pp);
        }
    }

    public bool HasEmptyMeasurement()
    {
        return GetDataAs<JobMeasurementDataEmpty>() != null;
    }

    public void RemoveInvalidProperties()
    {
        // Remove empty properties in Cq and Plus.
        for (var i = Properties.Count - 1; i >= 0; i--)
        {
            var prop = Properties[i];

            if (string.IsNullOrEmpty(prop.PropertyTypeId) 
                && prop.TrackingState == TrackingState.Added)
            {
                Properties.RemoveAt(i);
            }
        }
    }

    public SampleType GetSampleType()
    {
        // Any classification not listed here maps to Unspecified.
        switch (Classification)
        {
            case MeasurementClassification.Substrate: return SampleType.Backing;
            case MeasurementClassification.Target: return SampleType.Target;
            case MeasurementClassification.Predicted: return SampleType.Predicted;
            case MeasurementClassification.Physical: return SampleType.Real;
            default: return SampleType.Unspecified;
        }
    }

    /// <summary>
    ///     Set the Gloss value from the spectrometer or using a predefined value.
    /// </summary>
    public void SetGloss(double? glossFromSpectro, double? manualGloss)
    {
        // A manual value wins unless it is null or NaN. For example, manual NaN with spectro 12.5
        // gives 12.5, while manual 3.0 gives 3.0.
        var gloss = manualGloss is { } validManual && !double.IsNaN(validManual) ? manualGloss : glossFromSpectro;
        // Only single and SCI/SCE data hold gloss. For any other data type the value is silently
        // dropped.
        var single = GetDataAs<JobMeasurementDataSingle>();
        if (single is not null)
        {
            single.Gloss = gloss;
        }

        var sciSce = GetDataAs<JobMeasurementDataSciSce>();
        if (sciSce is not null)
        {
            sciSce.Gloss = gloss;
        }
    }

    /// <summary>
    /// Get the Gloss value from single or sciSce
    /// </summary>
    public double? GetGloss()
    {
        // Single data is checked first, matching the order used in SetGloss.
        var single = GetDataAs<JobMeasurementDataSingle>();
        if (single is not null)
        {
            return single.Gloss;
        }

        var sciSce = GetDataAs<JobMeasurementDataSciSce>();

        return sciSce?.Gloss;
    }

    public void GuessBandpassCorrection()
    {
        var jobMeasurementData = GetDataAs<AbstractJobMeasurementData>();
        if (jobMeasurementData == null)
        {
            return;
        }

        var currentState = jobMeasurementData.BandpassCorrectedState;
        // An explicitly set state other than None is kept. Only a missing or None state is
        // replaced by a guess from the instrument type.
        if (currentState is not null && currentState != BandpassCorrectedState.Unknown.ConvertToColorQuality())
        {
            return;
        }

        var instrumentType = jobMeasurementData.InstrumentType();
        var guess = instrumentType.GuessBandpassCorrectedState();
        
        jobMeasurementData.BandpassCorrectedState = guess.ConvertToColorQuality();
    }
    public void AddProperty(Property property)
    {
        Properties.Add(property);
    }
}
