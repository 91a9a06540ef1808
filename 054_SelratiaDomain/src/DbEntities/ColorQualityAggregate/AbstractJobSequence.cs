/*
 * Holds a job sequence within a color quality: its measurements (real and predicted), its
 * per-condition evaluations, its metadata, its classification and user fields. Measurements enter
 * through AddMeasurement, which checks them against a facts condition and can fill a boundary
 * condition from the color quality's template settings. Evaluations come from
 * GetOrCreateEvaluation at sequence level, or from CreateEvaluations at measurement level, which
 * also pre-creates the attributes that limits or attribute settings place at
 * measurement-evaluation level. Deletion, new GUIDs, export uncoupling and clearing attribute
 * contexts each walk the sequence, its measurements and evaluations, and the metadata where
 * present.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Constants;
using Selratia.Domain.Constants.Attributes;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Framework.SequentialGuids;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate;

public abstract class AbstractJobSequence : ModelBase, IDeletable
{
    /// <summary>
    /// Created eagerly here, and the Measurements getter recreates it if the setter was ever given
    /// null.
    /// </summary>
    private ManualTrackingCollection<JobMeasurement> measurements = new ManualTrackingCollection<JobMeasurement>();

    [DoNotSerializeToUi]
    [InterAggregateProperty(PropertyAlias = "CoQu")]
    public abstract ColorQuality ColorQuality { get; set; }

    private JobSequenceMetaData jobSequenceMetaData;

    /// <summary>
    /// The Obsolete mark only raises warnings: assigning directly skips the tracking-state copy,
    /// back-link and Oid alignment that SetJobSequenceMetaData performs.
    /// </summary>
    [Obsolete(
        "Please use method 'SetJobSequenceMetaData()' or 'GetMetaDataAs<T>' for this! The property itself is not obsolete, we just use it for warnings.")]
    [ModelProperty(PropertyAlias = "JoSeMe")]
    public JobSequenceMetaData JobSequenceMetaData
    {
        get { return jobSequenceMetaData; }
        set { SetValuePersistent(ref jobSequenceMetaData, value, nameof(JobSequenceMetaData)); }
    }

    private JobSequenceClassification classification;

    [ModelProperty(PropertyAlias = "Cl")]
    public JobSequenceClassification Classification
    {
        get { return classification; }
        set { SetValuePersistent(ref classification, value, nameof(Classification)); }
    }

    private JobSequenceAttributeContext attributeContext;

    [DoNotSerializeToUi]
    [NotMapped]
    [Transient(PropertyAlias = "AtCo")]
    public JobSequenceAttributeContext AttributeContext
    {
        get
        {
            // Built on first read and bound to this sequence by Initialize; ClearAttributeContexts
            // sets it back to null so the next read builds a fresh one.
            if (attributeContext == null)
            {
                attributeContext = ServiceLocator.ObjectFactory.Create<JobSequenceAttributeContext>();
                attributeContext.Initialize(this);
            }

            return attributeContext;
        }
    }

    [ModelProperty(PropertyAlias = "RaMe")]
    public ManualTrackingCollection<JobMeasurement> Measurements
    {
        // The null-coalescing assignment means callers of this getter always get a collection.
        get { return measurements ??= new ManualTrackingCollection<JobMeasurement>(); }
        // Uses SetValue, whereas the other stored properties here go through SetValuePersistent.
        set { this.SetValue(ref measurements, value, nameof(Measurements)); }
    }

    [Transient(PropertyAlias = "CoPr")]
    public string ColorPreview
    {
        get
        {
            // Reading this property can add an evaluation, since GetOrCreateEvaluation is called
            // with add left at true when none fits the default condition yet.
            if (this.ColorQuality?.DefaultCondition != null)
            {
                return GetOrCreateEvaluation(this.ColorQuality.DefaultCondition).ColorPreview;
            }

            return null;
        }
        // Assigned values are discarded; the preview is always derived on read.
        set { }
    }

    private string colibriUser;

    [ModelProperty(PropertyAlias = "CoUs")]
    public string ColibriUser
    {
        get { return colibriUser; }
        set { SetValuePersistent(ref colibriUser, value, nameof(ColibriUser)); }
    }

    private Guid colibriUserOid;

    [ModelProperty(PropertyAlias = "CoUsOid")]
    public Guid ColibriUserOid
    {
        get { return colibriUserOid; }
        set { SetValuePersistent(ref colibriUserOid, value, nameof(ColibriUserOid)); }
    }

    public JobMeasurement GetById(int id)
    {
        // Predicted measurements are excluded, so a real and a predicted measurement may share an
        // Id; GetPredictedById looks only at the predicted ones.
        return this.Measurements.FirstOrDefault(x => x.Classification != MeasurementClassification.Predicted &&
                                                     x.Id == id);
    }

    public JobMeasurement GetPredictedById(int id)
    {
        return this.Measurements.FirstOrDefault(x =>
            x.Classification == MeasurementClassification.Predicted && x.Id == id);
    }

    private ManualTrackingCollection<JobSequenceEvaluation> jobSequences;

    [ModelProperty(PropertyAlias = "JoSeEv")]
    public ManualTrackingCollection<JobSequenceEvaluation> JobSequenceEvaluations
    {
        get
        {
            // No setter; the collection is created on first read and only mutated afterwards.
            return jobSequences ??= new ManualTrackingCollection<JobSequenceEvaluation>();
        }
    }

    public JobSequenceEvaluation GetOrCreateEvaluation(IEvaluation condition, bool add = true)
    {
        // Evaluations marked Deleted are skipped, so a condition whose evaluation was deleted gets
        // a new one; among the rest the first that fits the condition wins.
        var output = this.JobSequenceEvaluations.Where(i => i.TrackingState != TrackingState.Deleted)
            .FirstOrDefault(x => x.FitsFilter(condition));

        if (output != null)
        {
            // Restores the back-reference on an existing evaluation that has none.
            if (null == output.JobSequence)
            {
                output.JobSequence = this;
            }

            return output;
        }

        output = ServiceLocator.ObjectFactory.Create<IJobSequenceEvaluationFactory>()
            .Create(this, condition);

        // With add false the new evaluation is returned but not stored in the collection, and its
        // JobSequence is not set here.
        if (add)
        {
            this.JobSequenceEvaluations.Add(output);
            output.JobSequence = this;
        }

        return output;
    }

    public void CreateEvaluations(IList<JobCondition> conditions)
    {
        // Without attribute settings, only the condition limits decide which attributes are
        // pre-created.
        CreateEvaluations(conditions, null);
    }

    public TMetaData GetMetaDataAs<TMetaData>() where TMetaData : AbstractJobSequenceMetaData
    {
        // Returns null when there is no metadata or its payload is not of type TMetaData.
        return this.JobSequenceMetaData?.MetaData as TMetaData;
    }

    public void SetJobSequenceMetaData(JobSequenceMetaData newJobSequenceMetaData)
    {
        if (jobSequenceMetaData != null)
        {
            // Carries the previous object's tracking state over to the replacement instead of
            // keeping the new object's own state.
            newJobSequenceMetaData.TrackingState = jobSequenceMetaData.TrackingState; // add dirty tracking
        }

        this.JobSequenceMetaData = newJobSequenceMetaData;
        newJobSequenceMetaData.JobSequence = this;
        // The metadata shares the sequence's Oid; CreateNewGuidsInternal keeps this by passing the
        // new Oid on.
        newJobSequenceMetaData.Oid = Oid;
    }

    public void AddMeasurement(JobMeasurement newJobMeasurement, IFactsCondition conditionToBeFulfilled)
    {
        // Checked first, since the facts filter below needs a condition.
        if (conditionToBeFulfilled == null)
        {
            throw new InvalidOperationException("Cannot check measurement because condition is missing!");
        }

        var measurement = newJobMeasurement.GetDataAs<AbstractJobMeasurementData>();

        // A measurement that fails the filter is rejected by exception and not added.
        if (!measurement.FitsFactsFilter(conditionToBeFulfilled))
        {
            throw new FilterMismatchException(conditionToBeFulfilled, measurement);
        }

        // Only fills a missing value; a boundary condition already on the measurement is kept.
        if (!newJobMeasurement.KubelkaMunkBoundaryCondition.HasValue &&
            ColorQuality?.Settings?.TemplateData?.DefaultKubelkaMunkBoundaryCondition != null)
        {
            newJobMeasurement.KubelkaMunkBoundaryCondition =
                ColorQuality.Settings.TemplateData.DefaultKubelkaMunkBoundaryCondition;
        }

        // Back-links are set before the measurement joins the collection.
        newJobMeasurement.JobSequence = this;
        newJobMeasurement.JobSequenceOid = Oid;
        this.Measurements.Add(newJobMeasurement);
    }

    public void CreateEvaluations(IList<JobCondition> conditions, JobAttributeSettings jobAttributeSettings)
    {
        // Every measurement is paired with every condition, e.g. 3 measurements and 2 conditions
        // give 6 GetOrCreateEvaluation calls on the measurements, not on this sequence.
        foreach (JobMeasurement item in Measurements)
        {
            foreach (JobCondition condition in conditions)
            {
                var eval = item.GetOrCreateEvaluation(condition);

                foreach (JobLimit limit in condition.GetAllAndGroupJobLimits())
                {
                    var attType = AttributeType.GetAttributeType(limit.AttributeTypeOid);
                    // Attribute types at any other level are skipped here.
                    if (attType.AttributeLevel == LimitLevelTypeEnum.JobMeasurementEvaluation)
                    {
                        eval.AttributeContext.GetOrCreateAttribute(attType.AttributeImplementationType);
                    }
                }

                if (jobAttributeSettings != null)
                {
                    foreach (var jobAttCfg in jobAttributeSettings.GetConfigurations())
                    {
                        var attType = AttributeType.GetAttributeType(jobAttCfg.AttributeTypeOid);
                        if (attType.AttributeLevel == LimitLevelTypeEnum.JobMeasurementEvaluation)
                        {
                            eval.AttributeContext.GetOrCreateAttribute(attType.AttributeImplementationType);
                        }
                    }
                }
            }
        }
    }

    public void DeleteEvaluations()
    {
        // Sequence-level evaluations go first, then each measurement deletes its own.
        this.JobSequenceEvaluations.DeleteAllItems();

        foreach (var measurement in Measurements)
        {
            measurement.DeleteEvaluations();
        }
    }


    /// <summary>
    /// Cascades the deleted state to measurements, evaluations and metadata so the whole sequence
    /// is removed together.
    /// </summary>
    /// <summary>
    /// Passes the export uncoupling on to the measurements and evaluations of the sequence.
    /// </summary>
    public virtual void UncoupleItemsForExport()
    {
        foreach (var measurement in Measurements)
        {
            measurement.UncoupleItemsForExport();
        }

        foreach (var jobSequenceEvaluation in JobSequenceEvaluations)
        {
            jobSequenceEvaluation.UncoupleItemsForExport();
        }
    }

    /// <summary>
    /// Marks this sequence first, then cascades to children, and to metadata only when present.
    /// </summary>
    public virtual void SetTrackingStateToDeleted()
    {
        TrackingState = TrackingState.Deleted;

        foreach (var measurement in Measurements)
        {
            measurement.SetTrackingStateToDeleted();
        }

        foreach (var jobSequence in JobSequenceEvaluations)
        {
            jobSequence.SetTrackingStateToDeleted();
        }

        this.JobSequenceMetaData?.SetTrackingStateToDeleted();
    }

    protected virtual void CreateNewGuidsInternal(Guid newOid, bool setTrackingStateAdded)
    {
        // Cached attribute contexts are dropped before the ids change, so they are rebuilt on next
        // access.
        ClearAttributeContexts();

        Oid = newOid;

        foreach (var measurement in Measurements)
        {
            measurement.CreateNewGuids(setTrackingStateAdded);
            measurement.JobSequence = this;
            // Measurements are re-pointed both by reference and by the new Oid; evaluations below
            // only receive the Oid.
            measurement.JobSequenceOid = Oid;
        }

        foreach (var jobSequence in JobSequenceEvaluations)
        {
            jobSequence.CreateNewGuids(setTrackingStateAdded);
            jobSequence.JobSequenceOid = Oid;
        }

        // Metadata receives the sequence's new Oid rather than one of its own.
        this.JobSequenceMetaData?.CreateNewGuids(Oid, setTrackingStateAdded);

        // When false, the sequence keeps its current tracking state.
        if (setTrackingStateAdded)
        {
            TrackingState = TrackingState.Added;
        }
    }

    public void ClearAttributeContexts()
    {
        this.attributeContext = null;

        if (JobSequenceEvaluations != null)
        {
            foreach (var ev in JobSequenceEvaluations)
            {
                ev.ClearAttributeContexts();
            }
        }

        if (Measurements != null)
        {
            foreach (var ev in Measurements)
            {
                // The null-conditional call tolerates null entries in the collection.
                ev?.ClearAttributeContexts();
            }
        }
    }

    public void RemoveInvalidProperties()
    {
        // Returns without work when there is no collection.
        if (Measurements == null)
        {
            return;
        }

        foreach (JobMeasurement measurement in Measurements)
        {
            measurement.RemoveInvalidProperties();
        }
    }

    public void GuessBandpassCorrection()
    {
        if (Measurements == null)
        {
            return;
        }

        foreach (JobMeasurement measurement in Measurements)
        {
            // Each measurement makes its own guess; nothing is combined at sequence level.
            measurement.GuessBandpassCorrection();
        }
    }
}
