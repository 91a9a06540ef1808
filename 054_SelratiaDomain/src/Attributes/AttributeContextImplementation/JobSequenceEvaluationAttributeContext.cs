/*
 * Attribute context for one sequence evaluation. It gathers the evaluation contexts of every
 * measurement in the sequence under the single job condition that fits the evaluation. Limit
 * lookups are forwarded to the target sequence evaluation, and only sequence-level attributes are
 * accepted. Initialize must run after construction: it subscribes to the sequence's property
 * changes and creates the passed and scoring attributes when the settings name them. Each sequence
 * change marks this context dirty and then dirties the job evaluation context for the same
 * condition.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;

namespace Selratia.Domain.Attributes.AttributeContextImplementation;

public class JobSequenceEvaluationAttributeContext : ColorQualityCollectionAttributeContext, IHasMeasurementContexts, ILimitProvider, IHasJobContext, IHasJobSettings, IHasJobItemStatus
{
    private readonly IColibriLoggerSingleton logger;

    public JobSequenceEvaluationAttributeContext(IObjectFactory factory, IColibriLoggerSingleton logger)
        : base(factory)
    {
        this.logger = logger;
        // The context starts out dirty, before any sequence has been attached.
        SetDirty();
    }

    /// <summary>
    /// Detaches the handler that Initialize added, provided the evaluation still references a
    /// sequence.
    /// </summary>
    ~JobSequenceEvaluationAttributeContext()
    {
        if (JobSequenceEvaluation?.JobSequence != null)
        {
            JobSequenceEvaluation.JobSequence.PropertyChanged -= JobSequenceOnPropertyChanged;
        }
    }

    [DoNotSerializeToUi] private JobSequenceEvaluation? JobSequenceEvaluation { get; set; }

    public virtual void Initialize(JobSequenceEvaluation jobJobSequenceEvaluation)
    {
        JobSequenceEvaluation = jobJobSequenceEvaluation;
        // The null-forgiving operator assumes the evaluation already has its sequence; without
        // one, this throws NullReferenceException before any attribute is created.
        JobSequenceEvaluation.JobSequence!.PropertyChanged += JobSequenceOnPropertyChanged;

        // Settings is read from the evaluation's color quality, so it can only be read after the
        // assignment above.
        if (Settings?.JobAttributeSettings != null)
        {
            CreateAttributeIfExists(Settings.JobAttributeSettings.JobSequenceEvaluationPassedAttributeTypeOid);
            CreateAttributeIfExists(Settings.JobAttributeSettings.JobSequenceEvaluationScoringAttributeTypeOid);
        }
    }

    private void JobSequenceOnPropertyChanged(object? sender, PropertyChangedEventArgs propertyChangedEventArgs)
    {
        // Changes to TrackingState alone are ignored, so they do not mark the evaluation dirty.
        if (propertyChangedEventArgs.PropertyName == nameof(ModelBase.TrackingState))
        {
            return;
        }

        // This context is dirtied before the checks below, so it is marked even when propagation
        // stops early.
        SetDirty();

        // Reading Condition may throw; failures are logged and end the handler instead of escaping
        // from the event.
        try
        {
            if (JobSequenceEvaluation?.Condition == null)
            {
                logger.Warn("No condition on the job-sequence. Cannot trigger dirty.");
                return;
            }
        }
        catch (Exception e)
        {
            logger.Error("Could not get condition.", e);
            return;
        }

        var colorQuality = JobSequenceEvaluation.ColorQuality;
        if (colorQuality == null)
        {
            return;
        }

        // Propagates upward: the job evaluation for this condition is fetched, or created if
        // missing, and its context is dirtied; any null link along the way just stops.
        var jobEvaluation = colorQuality.GetOrCreateEvaluation(JobSequenceEvaluation.Condition);
        if (jobEvaluation == null)
        {
            return;
        }

        JobEvalAttributeContext jobEvalAttributeContext = jobEvaluation.AttributeContext;
        if (jobEvalAttributeContext == null)
        {
            return;
        }

        jobEvalAttributeContext.TriggerSetDirty();
    }

    [DoNotSerializeToUi]
    public IList<IJobMeasEvalContext> MeasurementEvaluationContexts
    {
        get
        {
            var result = new List<IJobMeasEvalContext>();

            // The list is rebuilt on every read. It takes the first condition whose filter fits
            // this evaluation, throws if there is none, and collects each measurement's evaluation
            // context for that condition, creating any that are missing. For example, three
            // measurements give a fresh three-item list. A missing sequence or color quality
            // throws here, whereas CreateContextCollection returns an empty list in that case.
            var jobCondition = JobSequenceEvaluation!.ColorQuality!.Conditions.FirstOrDefault(c => c.FitsEvaluationFilter(JobSequenceEvaluation)) ??
                throw new InvalidOperationException($"No condition found for '{JobSequenceEvaluation.ConditionOid}'.");

            foreach (var jobMeasurement in JobSequenceEvaluation.JobSequence!.Measurements)
            {
                result.Add(jobMeasurement.GetOrCreateEvaluation(jobCondition).AttributeContext!);
            }

            return result;
        }
    }

    public IJobLimit GetLimit(Guid attributeTypeOid)
    {
        // Returns null when the evaluation has no target sequence evaluation; Initialize must
        // already have run.
        return JobSequenceEvaluation!.TargetSequenceEvaluation?.GetLimit(attributeTypeOid);
    }

    public IReadOnlyCollection<IJobLimit> GetActiveLimits()
    {
        // Forwards to the target sequence evaluation in the same way as GetLimit, and returns null
        // rather than an empty collection when there is no target.
        return JobSequenceEvaluation!.TargetSequenceEvaluation?.GetActiveLimits();
    }

    protected override T CreateAttribute<T>() where T : class
    {
        // Any attribute type that does not implement IJobSequenceEvalAttr is rejected with
        // InvalidOperationException before the base factory is called.
        if (!typeof(IJobSequenceEvalAttr).IsAssignableFrom(typeof(T)))
        {
            string tName = typeof(T).ToString();
            throw new InvalidOperationException($"Desired attribute {tName} does not implement '{nameof(IJobSequenceEvalAttr)}'! " +
                                                $"You may only use Sequence-Level attributes on this AttributeContext.");
        }

        return base.CreateAttribute<T>();
    }

    [DoNotSerializeToUi]
    public IJobContext JobContext => JobSequenceEvaluation!.ColorQuality!.AttributeContext!;

    protected override IList<AttributeContext> CreateContextCollection()
    {
        var list = new List<AttributeContext>();

        // Logs the problem and returns an empty list when no sequence is attached; a missing
        // matching condition still throws below.
        if (JobSequenceEvaluation?.JobSequence == null)
        {
            logger.Error("No JobSequence defined!");
            return list;
        }

        JobCondition jobCondition = JobSequenceEvaluation.ColorQuality!.Conditions.FirstOrDefault(c => c.FitsEvaluationFilter(JobSequenceEvaluation)) ??
            throw new InvalidOperationException($"No condition found for '{JobSequenceEvaluation.ConditionOid}'.");

        foreach (var jobMeasurement in JobSequenceEvaluation.JobSequence.Measurements)
        {
            JobMeasurementEvaluation evaluation = jobMeasurement.GetOrCreateEvaluation(jobCondition);
            list.Add(evaluation.AttributeContext!);
        }

        return list;
    }

    [DoNotSerializeToUi]
    public JobSettings? Settings => JobSequenceEvaluation?.ColorQuality?.Settings;

    /// <summary>
    /// The evaluation itself serves as the status, so this is null before Initialize runs.
    /// </summary>
    public IJobItemStatus? JobItemStatus => JobSequenceEvaluation;
}
