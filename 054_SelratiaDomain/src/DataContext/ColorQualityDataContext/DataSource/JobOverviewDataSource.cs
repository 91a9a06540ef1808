/*
 * Exposes one color quality job to widgets as read-only data: condition lists, limit templates,
 * trend and strip comparison charts, measurement/target tuples, visibility flags and a custom
 * property container. Initialize binds the job, clears cached results, subscribes to its
 * SequenceChanged event and watches its visibility settings for changes. Per-condition results are
 * built lazily through the injected services and cached in dictionaries keyed by condition Oid. A
 * sequence change clears those caches, raises property-changed notifications and forwards the
 * event through SelectedSequenceChanged. Dispose removes the subscription and the settings
 * watcher.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Notification;
using Selratia.Domain.Attributes;
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Constants;
using Selratia.Domain.DataContext.DataSource.Interface;
using Selratia.Domain.DataContext.WidgetDataSource;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate.JobVisibility;
using Selratia.Domain.Events;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Services.Job;
using Selratia.Domain.Notification;
using Selratia.Domain.Tuples.CustomProperties;
using Selratia.Framework.Architecture;

namespace Selratia.Domain.DataContext.ColorQualityDataContext.DataSource;

/// <summary>
/// Most members read the job set by Initialize, so Initialize must run before they are used.
/// </summary>
public class JobOverviewDataSource : NotifyingObject, IDataSource,
    IHasAbstractTrendCurvesAndLimitTemplateAndOidListAndDefaultConditionOid,
    IHasAbstractTrendCurves,
    IHasLimitSelectionEnabledParameter,
    IHasLimitTemplate,
    IHasSelectedJobSequenceChangedEvent,
    IHasConditionNameAndOidListAndDefaultConditionOid,
    IHasIsTemplate,
    IHasJobVisibilitySettings,
    IHasStripComparisonChartAndOidListAndDefaultConditionOid,
    ITrafficLightDataContext,
    IHasLastSequenceIndex,
    IHasIndexOfWholeJob,
    IHasColorQuality,
    IHasTargetSequenceConditionsLimitPassed,
    IHasTargetSequenceConditionsLimit,
    IHasTargetJobMeasurements,
    IHasJobConditions,
    IHasSettingsPassedIndex,
    IHasSamplesAndTargetContextsSequential,
    IHasSamplesAndTargetContextsBase,
    IHasJobSettings,
    IHasDefaultJobCondition,
    IHasJobType,
    IHasCustomPropertyContainer
{
    private readonly IStripComparisonService stripComparisonService;
    private readonly IColibriLoggerSingleton logger;
    private readonly IPropertyTypeService propertyTypeService;


    private readonly IColorQualityService colorQualityService;
    /// <summary>
    /// Stays null until Initialize. IsCmyk, Settings, IndexOfWholeJob, LastSequenceEvaluationIndex
    /// and GetMeasurementsTargetTuplesForAllConditions read it without a null fallback.
    /// </summary>
    private ColorQuality colorQuality;
    /// <summary>
    /// Guards measurementsTargetTuplesByCondition. EnsureMeasurementsTargetTupleByConditionExists
    /// takes it again while GetMeasurementsTargetTuples already holds it, which C# lock permits
    /// because the monitor is re-entrant.
    /// </summary>
    private readonly object conditionUpdateLock = new object();
    private bool isReportView;
    /// <summary>
    /// Watches the JobVisibilitySettings property of the job's template data so the two selection
    /// flags follow changes to it.
    /// </summary>
    private PropertyChangedHandlerManager propertyChangedHandlerManager;
    private IList<LimitValueTemplate> limitValueTemplates;
    /// <summary>
    /// Keyed by the Oid the caller asked for, not by the condition actually used, so an unknown Oid
    /// caches the default condition's data under that unknown Oid.
    /// </summary>
    private IDictionary<Guid, NonNumericTrendChartData> trendChartDataByCondition;
    private IDictionary<Guid, List<StripComparisonElements>> stripComparisonElementsByCondition;
    private bool conditionSelectionEnabled;
    private bool limitSelectionEnabled;
    private SmallCustomPropertyTypeContainer customPropertyTypeContainer;
    /// <summary>
    /// Keyed by JobCondition.ConditionOid, whereas the chart caches use the requested Oid.
    /// </summary>
    private IDictionary<Guid, IList<MeasurementsTargetTuple>> measurementsTargetTuplesByCondition;

    public JobOverviewDataSource(IColorQualityService colorQualityService,
                                 IStripComparisonService stripComparisonService,
                                 IColibriLoggerSingleton logger,
                                 IPropertyTypeService propertyTypeService)
    {
        this.colorQualityService = colorQualityService;
        this.stripComparisonService = stripComparisonService;
        this.logger = logger;
        this.propertyTypeService = propertyTypeService;
    }

    public ColorQuality ColorQuality => colorQuality;

    public bool IsReportView => isReportView;

    /// <summary>
    /// Builds a new list on each read, leaving out sequences classified as Ignored or Deleted; null
    /// when no job is bound.
    /// </summary>
    private List<JobSequence> JobSequences
    {
        get
        {
            ColorQuality cq = ColorQuality;
            if (cq == null)
            {
                return null;
            }

            return cq.JobSequences.Where(js => js.Classification != JobSequenceClassification.Ignored && js.Classification != JobSequenceClassification.Deleted).ToList();
        }
    }

    #region IDataSource

    public void Initialize(ColorQuality cq, bool reportView = false)
    {
        Check.ArgumentNullCheck(cq, nameof(cq), nameof(Initialize));

        this.isReportView = reportView;
        // Unsubscribing from the previous job stops its sequence changes from clearing this
        // instance's caches after the switch.
        if (this.colorQuality != null)
        {
            this.colorQuality.SequenceChanged -= OnSequenceChanged;
        }

        this.colorQuality = cq;
        // Cached results belong to the previous job and are rebuilt on demand for the new one.
        trendChartDataByCondition = null;
        stripComparisonElementsByCondition = null;
        measurementsTargetTuplesByCondition = null;
        limitValueTemplates = null;
        // The previous job's subscription is removed above, so only one subscription remains.
        ColorQuality.SequenceChanged += OnSequenceChanged;

        if (ColorQuality.Settings?.TemplateData?.JobVisibilitySettings != null)
        {
            // The previous watcher is disposed before it is replaced, so handlers never pile up
            // across repeated Initialize calls.
            this.propertyChangedHandlerManager?.Dispose();
            this.propertyChangedHandlerManager = new PropertyChangedHandlerManager();
            this.propertyChangedHandlerManager.AddPropertyChangedHandler(ColorQuality.Settings.TemplateData, nameof(ColorQuality.Settings.TemplateData.JobVisibilitySettings), UpdateConditionAndLimitSelectionEnabled);
        }

        // Applies the current settings at once; the watcher only reacts to later changes.
        UpdateConditionAndLimitSelectionEnabled();
    }

    private void UpdateConditionAndLimitSelectionEnabled()
    {
        // Missing settings at any level give different defaults: condition selection falls back to
        // false and limit selection to true.
        ConditionSelectionEnabled = ColorQuality.Settings?.TemplateData?.JobVisibilitySettings?.JobVisibilityWidgetVisibilitySettings?.ConditionSelection ?? false;
        LimitSelectionEnabled = ColorQuality.Settings?.TemplateData?.JobVisibilitySettings?.JobVisibilityWidgetVisibilitySettings?.LimitSelection ?? true;
    }

    /// <summary>
    /// The job reference is kept, so the instance can be initialized again afterwards.
    /// </summary>
    public void Dispose()
    {
        if (ColorQuality != null)
        {
            ColorQuality.SequenceChanged -= OnSequenceChanged;
        }

        this.propertyChangedHandlerManager?.Dispose();
        this.propertyChangedHandlerManager = null;
    }

    /// <summary>
    /// The caches are cleared before the notifications, so a listener that re-reads TrendChartData
    /// or ComparisonElements builds fresh data for the new sequence.
    /// </summary>
    private void OnSequenceChanged(SelectedJobSequenceChangedEventArgs sequenceChangedEventArgs)
    {
        trendChartDataByCondition = null;
        stripComparisonElementsByCondition = null;
        customPropertyTypeContainer = null;
        measurementsTargetTuplesByCondition = null;
        OnPropertyChanged(nameof(TrendChartData));
        OnPropertyChanged(nameof(ComparisonElements));
        SelectedSequenceChanged?.Invoke(sequenceChangedEventArgs);
    }

    #endregion

    #region IHasAbstractTrendCurvesAndLimitTemplateAndOidListAndDefaultConditionOid

    [DoNotSerializeToUi]
    public IReadOnlyCollection<JobCondition> JobConditions => ColorQuality?.Conditions;

    [DoNotSerializeToUi]
    public JobCondition DefaultCondition => ColorQuality?.DefaultCondition;

    [DoNotSerializeToUi]
    public IList<JobMeasurement> TargetJobMeasurements => ColorQuality?.Target?.Measurements;

    [DoNotSerializeToUi]
    public IList<LimitValueTemplate> LimitValueTemplates
    {
        get
        {
            // Built on first read and not rebuilt after a sequence change; a new Initialize
            // clears it.
            if (limitValueTemplates == null)
            {
                limitValueTemplates = new List<LimitValueTemplate>();
                JobLimitTemplate limitTemplate = ColorQuality?.Settings?.LimitTemplate;
                if (limitTemplate != null)
                {
                    foreach (JobLimitValueTemplate templateValue in limitTemplate.TemplateValues)
                    {
                        limitValueTemplates.Add(new LimitValueTemplate(templateValue.Name, templateValue.Color, templateValue.Index));
                    }
                }
            }

            return limitValueTemplates;
        }
    }

    /// <summary>
    /// Passes through the job's calculated passed index and throws if no job is bound.
    /// </summary>
    public int? IndexOfWholeJob()
    {
        return ColorQuality!.CalculatedPassedIndex;
    }

    #endregion

    #region IHasLastSequenceIndex

    [DoNotSerializeToUi]
    public int? LastSequenceEvaluationIndex
    {
        get
        {
            // Reads the last sequence's evaluation for the default condition. A missing last
            // sequence or passed index yields 0 rather than null, even though the return type is
            // nullable.
            var passedIndex = ColorQuality!.LastSequence?.GetOrCreateEvaluation(ColorQuality.DefaultCondition, true)?.PassedIndex;
            return passedIndex ?? 0;
        }
    }

    #endregion

    #region IHasAbstractTrendCurves

    /// <summary>
    /// An Oid that matches no condition is logged and replaced by the default condition, which may
    /// itself be null.
    /// </summary>
    private JobCondition FindCorrespondingCondition(Guid conditionOid)
    {

        var condition = JobConditions?.FirstOrDefault(c => c.Oid == conditionOid);
        if (condition != null)
        {
            return condition;
        }

        logger.ErrorFormat("Cannot find corresponding condition to Oid {0} use default condition", conditionOid);
        return DefaultCondition;
    }

    [DoNotSerializeToUi]
    public NonNumericTrendChartData TrendChartData(Guid conditionOid)
    {
        // After the first call for an Oid, the result comes from the cache, so the fallback error
        // for an unknown Oid is logged only once until the cache is cleared.
        this.EnsureTrendChartDataPrepared(conditionOid);
        return this.trendChartDataByCondition[conditionOid];
    }

    private void EnsureTrendChartDataPrepared(Guid conditionOid)
    {
        if (trendChartDataByCondition == null)
        {
            trendChartDataByCondition = new Dictionary<Guid, NonNumericTrendChartData>();
        }

        if (trendChartDataByCondition.ContainsKey(conditionOid))
        {
            return;
        }

        var condition = FindCorrespondingCondition(conditionOid);
        // The service receives the resolved condition's Oid, which differs from the cache key when
        // the fallback was used.
        trendChartDataByCondition[conditionOid] = colorQualityService.CreateTrendCurvesAbstract(ColorQuality, condition.Oid, false);
    }

    #endregion

    #region IHasStripComparisonChartAndOidListAndDefaultConditionOid

    [DoNotSerializeToUi]
    public IList<StripComparisonElements> ComparisonElements(Guid conditionOid)
    {
        this.EnsureStripComparisonChartDataPrepared(conditionOid);
        return this.stripComparisonElementsByCondition[conditionOid];
    }

    private void EnsureStripComparisonChartDataPrepared(Guid conditionOid)
    {
        if (stripComparisonElementsByCondition == null)
        {
            stripComparisonElementsByCondition = new Dictionary<Guid, List<StripComparisonElements>>();
        }

        if (stripComparisonElementsByCondition.ContainsKey(conditionOid))
        {
            return;
        }

        // Limit template and limit preference may be null when the job has no settings; they are
        // passed to the service unchanged.
        var jobLimitTemplate = ColorQuality.Settings?.LimitTemplate;
        var condition = FindCorrespondingCondition(conditionOid);
        var limitPreference = ColorQuality.Settings?.TemplateData?.GetLimitPreference();

        // Only the filtered sequences reach the chart, so ignored and deleted sequences do not
        // appear in it.
        stripComparisonElementsByCondition[conditionOid] = stripComparisonService.CreateChart(limitPreference, this.JobSequences, jobLimitTemplate, condition, this.TargetJobMeasurements, true);
    }

    #endregion

    #region ITrafficLightDataContext

    public bool IsCmykMeasurement()
    {
        return false;
    }

    public bool IsCmyk()
    {
        return ColorQuality.JobType.IsCmyk();
    }

    #endregion

    #region IHasConditionNameAndOidListAndDefaultConditionOid

    /// <summary>
    /// Ordered by each condition's Sequence value; returns an empty list when no job is bound.
    /// </summary>
    [DoNotSerializeToUi]
    public IList<IEvaluationConditionWithConditionOidAndName> ConditionNameAndOidList => JobConditions?.OrderBy(c => c.Sequence).ToList<IEvaluationConditionWithConditionOidAndName>() ?? new List<IEvaluationConditionWithConditionOidAndName>();

    /// <summary>
    /// Guid.Empty stands for "no default condition", including the case where no job is bound.
    /// </summary>
    [DoNotSerializeToUi]
    public Guid DefaultConditionOid => this.DefaultCondition?.Oid ?? Guid.Empty;

    #endregion

    #region IHasLimitSelectionEnabledParameter

    [DoNotSerializeToUi]
    public bool ConditionSelectionEnabled
    {
        get => conditionSelectionEnabled;
        private set
        {
            // Returning early when the value is unchanged means re-applying equal settings raises
            // no notification.
            if (conditionSelectionEnabled == value)
            {
                return;
            }

            SetValue(ref conditionSelectionEnabled, value, nameof(this.ConditionSelectionEnabled));
        }
    }

    [DoNotSerializeToUi]
    public bool LimitSelectionEnabled
    {
        get => limitSelectionEnabled;
        private set
        {
            if (limitSelectionEnabled == value)
            {
                return;
            }

            SetValue(ref limitSelectionEnabled, value, nameof(this.LimitSelectionEnabled));
        }
    }

    #endregion

    #region IHasCustomPropertyContainer

    [DoNotSerializeToUi]
    public SmallCustomPropertyTypeContainer CustomPropertyTypeContainer
    {
        get
        {
            if (customPropertyTypeContainer != null)
            {
                return customPropertyTypeContainer;
            }

            // Task.Run moves the asynchronous call onto the thread pool before .Result blocks, so
            // the call does not resume on the caller's synchronization context. A failure surfaces
            // as an AggregateException and leaves the cache empty, so the next read tries again.
            var customPropertyTypes = Task.Run(() => propertyTypeService.GetPropertyTypesWithReadPermissionAsync(new[] { CustomPropertiesType.ColorQualityJob }, CancellationToken.None)).Result;
            // The container is cached until the next sequence change clears it.
            customPropertyTypeContainer = colorQualityService.CreateCustomPropertyContainerForColorQuality(customPropertyTypes);
            return customPropertyTypeContainer;
        }
    }

    #endregion

    #region IHasSelectedJobSequenceChangedEvent

    public event SelectedJobSequenceChangedEventHandler SelectedSequenceChanged;

    #endregion

    #region IHasJobSettings

    /// <summary>
    /// Reads the field with null propagation, so 0 is returned when no job or no settings exist.
    /// </summary>
    public int PassedIndex => colorQuality?.Settings?.PassedIndex ?? 0;

    [DoNotSerializeToUi]
    public JobSettings Settings => ColorQuality.Settings;

    #endregion

    #region IHasJobType

    /// <summary>
    /// Undefined is returned when no job is bound.
    /// </summary>
    public JobType JobType => ColorQuality?.JobType ?? JobType.Undefined;

    #endregion

    #region IHasSamplesAndTargetContextsSequential

    public IList<MeasurementsTargetTuple> GetMeasurementsTargetTuples(JobCondition condition)
    {
        // Everything in this method runs under the lock, so two callers cannot build the same
        // condition's tuples at once.
        lock (conditionUpdateLock)
        {
            // The placeholder holds a single tuple with empty lists. It is not cached, so a later
            // call with a target present builds real data.
            if (ColorQuality?.Target == null || condition == null)
            {
                return new List<MeasurementsTargetTuple>
                {
                    new(Enumerable.Empty<IEntityWithAttributeContext>().ToList(), new List<AttributeContext>())
                };
            }

            EnsureMeasurementsTargetTupleByConditionExists();

            // One tuple per target measurement: with three target measurements, a new condition
            // produces three tuples, each pairing that target's sample entities with a one-element
            // list holding the target's attribute context for this condition.
            if (!measurementsTargetTuplesByCondition.TryGetValue(condition.ConditionOid, out var measurementsTargetTuples))
            {
                List<MeasurementsTargetTuple> measurementsTargetTuplesList = new List<MeasurementsTargetTuple>();

                foreach (var targetMeasurement in this.TargetJobMeasurements)
                {
                    IReadOnlyCollection<IEntityWithAttributeContext> samplesWithAttributeContexts = CollectEntitiesWithAttributeContextsForTarget(new[] { condition }, targetMeasurement);
                    // The list holds null when the evaluation is missing, because the
                    // null-conditional access yields null before the cast.
                    var elements = new List<AttributeContext> { (AttributeContext)targetMeasurement.GetOrCreateEvaluation(condition)?.AttributeContext };
                    var samplesTargetTuple = new MeasurementsTargetTuple(samplesWithAttributeContexts, elements);
                    measurementsTargetTuplesList.Add(samplesTargetTuple);
                }

                measurementsTargetTuples = measurementsTargetTuplesList;
                measurementsTargetTuplesByCondition.Add(condition.ConditionOid, measurementsTargetTuples);
                return measurementsTargetTuplesList;
            }

            return measurementsTargetTuples;

        }
    }

    private IReadOnlyCollection<IEntityWithAttributeContext> CollectEntitiesWithAttributeContextsForTarget(IReadOnlyList<JobCondition> conditions, JobMeasurement target)
    {
        if (ColorQuality == null || conditions == null)
        {
            return new List<IEntityWithAttributeContext>();
        }

        return colorQualityService.CreateEntitiesWithAttributeContextForGivenTarget(conditions, this.ColorQuality, target);
    }

    private void EnsureMeasurementsTargetTupleByConditionExists()
    {
        lock (conditionUpdateLock)
        {
            measurementsTargetTuplesByCondition ??= new Dictionary<Guid, IList<MeasurementsTargetTuple>>();
        }
    }

    /// <summary>
    /// Builds a new list on each call, with no cache and no lock. Conditions are ordered by
    /// Sequence and targets are nested inside them, so two conditions and three targets give six
    /// tuples, the first three for the first condition. The job must be bound, because
    /// JobConditions and the evaluation result are used without null checks.
    /// </summary>
    public IList<MeasurementsTargetTuple> GetMeasurementsTargetTuplesForAllConditions()
    {
        List<MeasurementsTargetTuple> measurementsTargetTuplesAll = new List<MeasurementsTargetTuple>();

        foreach (var condition in JobConditions.OrderBy(c => c.Sequence).ToList())
        {
            foreach (var targetMeasurement in this.TargetJobMeasurements)
            {
                IReadOnlyCollection<IEntityWithAttributeContext> samplesWithAttributeContexts = CollectEntitiesWithAttributeContextsForTarget(new[] { condition }, targetMeasurement);
                var element = targetMeasurement.GetOrCreateEvaluation(condition).AttributeContext;
                var measurementsTargetTupleSingle = new MeasurementsTargetTuple(samplesWithAttributeContexts, element);
                measurementsTargetTuplesAll.Add(measurementsTargetTupleSingle);
            }
        }

        return measurementsTargetTuplesAll;
    }

    #endregion

    #region IHasElementContext

    /// <summary>
    /// The lookup is delegated to the service for the bound job.
    /// </summary>
    public INameable GetElement(Guid oid)
    {
        return colorQualityService.GetElement(ColorQuality, oid);
    }

    #endregion

    #region IHasIsTemplate

    public bool IsTemplate => ColorQuality?.IsTemplate ?? false;

    #endregion

    #region IHasJobVisibilitySettings

    /// <summary>
    /// When the job has no visibility settings, each read returns a new empty instance that is not
    /// attached to the job, so changes made to it are not kept.
    /// </summary>
    public JobVisibilitySettings VisibilitySettings => ColorQuality?.Settings?.TemplateData?.JobVisibilitySettings ?? new JobVisibilitySettings();

    #endregion
}
