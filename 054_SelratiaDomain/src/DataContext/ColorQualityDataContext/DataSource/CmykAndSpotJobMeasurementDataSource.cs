/*
 * Serves chart data for one CMYK-and-spot color quality job to UI widgets. Each chart is computed
 * lazily through the injected services and cached per condition; CIELab data is also cached per
 * process color index and delta type. Initialize must be called first: it binds the job, clears
 * the chart and limit caches and subscribes to the job's SequenceChanged event. When the selected
 * sequence changes, the sequence-dependent caches are dropped and change notifications are raised
 * before SelectedSequenceChanged is forwarded, so listeners that query again get data for the new
 * sequence. Unknown condition oids fall back to the job's default condition.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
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
using Selratia.Domain.Interfaces.Ui.Widgets;
using Selratia.Domain.Notification;
using Selratia.Domain.Tuples;
using Selratia.Domain.Tuples.CustomProperties;
using Selratia.Framework.Architecture;
using Selratia.Framework.Collections;
using Selratia.Produce.Cq.Entities.Constants;

namespace Selratia.Domain.DataContext.ColorQualityDataContext.DataSource;

/// <summary>
/// Its many small interfaces let each widget see only the slice of this data source that it
/// consumes.
/// </summary>
public class CmykAndSpotJobMeasurementDataSource : NotifyingObject, IDataSource, IHasToneValueChartOidListAndDefaultConditionOid,
    IHasConditionNameAndOidListAndDefaultConditionOid, IHasSelectedJobSequenceChangedEvent, IHasIsTemplate,
    IHasJobVisibilitySettings, IHasSpotColorToneValueChartOidListAndDefaultConditionOid, IHasStripComparisonChartAndOidListAndDefaultConditionOid,
    IHasSamplesAndTargetContexts, IHasJobSettings, IHasJobConditions, IHasDefaultJobCondition, IHasJobType,
    IHasCustomPropertyContainer, IHasColorCoordinateData2DLimitTemplateConditionNameAndOidListAndDefaultConditionOidForAProcessColorIndex,
    IHasColorCoordinateDataForAProcessColorIndex,
    IHasLimitTemplate, IHasLimitSelectionEnabledParameter,
    ICanRestrictCieLabChartTypesForAProcessColorIndex, IHasColorCoordinateData3DLimitTemplateConditionNameAndOidListAndDefaultConditionOidForAProcessColorIndex,
    ICanGetSelectedJobSequence, IHasTargetSequenceConditionsLimitPassed, IHasTargetSequenceConditionsLimit, IHasTargetJobMeasurements, IHasSettingsPassedIndex
{
    private readonly IColorQualityService colorQualityService;
    private readonly IStripComparisonService stripComparisonService;
    private readonly ToneValueChartService toneValueChartService;
    private readonly SpotColorToneValueChartService spotColorToneValueChartService;
    private readonly IColibriLoggerSingleton logger;
    private readonly IPropertyTypeService propertyTypeService;
    private readonly ILimitHullService limitHullService;
    private ColorQuality colorQuality;
    private PropertyChangedHandlerManager propertyChangedHandlerManager;
    /// <summary>
    /// Oid of the sequence most recently reported by SequenceChanged. Until the first event
    /// arrives, it holds the Guid default, and TryGetSelectedSequence only finds a sequence whose
    /// Oid equals that value.
    /// </summary>
    private Guid currentSelectedSequenceOid;
    private IList<LimitValueTemplate> limitValueTemplates;
    /// <summary>
    /// Each chart cache has its own lock, so tone value and spot color chart builds for different
    /// callers do not block each other.
    /// </summary>
    private readonly object toneValueChartDataByConditionLocker = new();
    private readonly object spotColorToneValueChartDataByConditionLocker = new();
    /// <summary>
    /// Guards the measurement tuple cache. The lock is taken again inside
    /// EnsureMeasurementsTargetTupleByConditionExists while already held, which works because C#
    /// locks are re-entrant on the same thread.
    /// </summary>
    private readonly object conditionUpdateLock = new();
    /// <summary>
    /// A null cache means dirty: the Ensure methods recreate the dictionary on the next request and
    /// fill it one condition oid at a time.
    /// </summary>
    private IDictionary<Guid, ToneValueChartData> toneValueChartDataByCondition;
    private IDictionary<Guid, SpotColorToneValueChartData> spotColorToneValueChartDataByCondition;
    private IDictionary<Guid, List<StripComparisonElements>> stripComparisonElementsByCondition;
    /// <summary>
    /// Keyed by (condition oid, sequence oid), so a new sequence selection simply misses the cache
    /// instead of needing a reset.
    /// </summary>
    private IDictionary<Tuple<Guid, Guid>, MeasurementsTargetTuple> measurementsTargetTuplesByCondition;
    /// <summary>
    /// Outer key is the process color index and inner key is the condition oid. The tuple then
    /// holds separate caches per CIELab delta type.
    /// </summary>
    private IDictionary<ProcessColorIndex, IDictionary<Guid, ColorCoordinateDataTuple>> colorCoordinateDataTupleByCondition;
    private IDictionary<ProcessColorIndex, IDictionary<Guid, CieLabChartLimitsTuple>> cieLabChartLimitsTupleByCondition;
    /// <summary>
    /// Backing fields for the two selection flags, set from the job's visibility settings by
    /// UpdateConditionAndLimitSelectionEnabled.
    /// </summary>
    private bool conditionSelectionEnabled;
    private bool limitSelectionEnabled;
    private SmallCustomPropertyTypeContainer customPropertyTypeContainer;

    public CmykAndSpotJobMeasurementDataSource(IColorQualityService colorQualityService, IStripComparisonService stripComparisonService,
        ToneValueChartService toneValueChartService, SpotColorToneValueChartService spotColorToneValueChartService,
        IColibriLoggerSingleton logger, IPropertyTypeService propertyTypeService, ILimitHullService limitHullService)
    {
        this.colorQualityService = colorQualityService;
        this.stripComparisonService = stripComparisonService;
        this.toneValueChartService = toneValueChartService;
        this.spotColorToneValueChartService = spotColorToneValueChartService;
        this.logger = logger;
        this.propertyTypeService = propertyTypeService;
        this.limitHullService = limitHullService;
    }

    /// <summary>
    /// Can be called again with another job. The handler is removed from the previous job first, so
    /// a replaced job no longer drives this instance.
    /// </summary>
    public void Initialize(ColorQuality cq)
    {
        Check.ArgumentNullCheck(cq, nameof(cq), nameof(Initialize));
        if (this.colorQuality != null)
        {
            this.colorQuality.SequenceChanged -= OnSequenceChanged;
        }

        colorQuality = cq;
        // Every cached value was computed from the previous job, so all caches are dropped here
        // and rebuilt lazily on demand. The custom property container and the selected sequence
        // oid are not reset.
        this.toneValueChartDataByCondition = null;
        this.spotColorToneValueChartDataByCondition = null;
        this.stripComparisonElementsByCondition = null;
        this.measurementsTargetTuplesByCondition = null;
        this.colorCoordinateDataTupleByCondition = null;
        this.cieLabChartLimitsTupleByCondition = null;
        this.limitValueTemplates = null;
        this.colorQuality.SequenceChanged += OnSequenceChanged;

        // The property-changed handler is only registered when visibility settings exist. The
        // later call still sets both flags, falling back to their defaults.
        var jobVisibilitySettings = colorQuality.Settings?.TemplateData?.JobVisibilitySettings;
        if (jobVisibilitySettings != null)
        {
            this.propertyChangedHandlerManager?.Dispose();
            propertyChangedHandlerManager = new PropertyChangedHandlerManager();
            // Watches the JobVisibilitySettings property of TemplateData, so replacing the whole
            // settings object recomputes both selection flags.
            this.propertyChangedHandlerManager.AddPropertyChangedHandler(colorQuality.Settings.TemplateData, nameof(JobVisibilitySettings), UpdateConditionAndLimitSelectionEnabled);
        }

        this.UpdateConditionAndLimitSelectionEnabled();
    }

    [DoNotSerializeToUi]
    public IReadOnlyCollection<JobCondition> JobConditions => this.colorQuality?.Conditions;

    [DoNotSerializeToUi]
    public JobCondition DefaultCondition => this.colorQuality?.DefaultCondition;

    [DoNotSerializeToUi]
    public IList<JobMeasurement> TargetJobMeasurements => this.colorQuality?.Target?.Measurements;

    [DoNotSerializeToUi]
    public IList<LimitValueTemplate> LimitValueTemplates
    {
        get
        {
            // Built on first access and rebuilt only after a new Initialize, so later changes to the
            // limit template do not appear here. An absent template gives an empty list, not null.
            if (this.limitValueTemplates == null)
            {
                this.limitValueTemplates = new List<LimitValueTemplate>();
                var templateValues = colorQuality?.Settings?.LimitTemplate;

                if (templateValues != null)
                {
                    foreach (var templateValue in templateValues.TemplateValues)
                    {
                        this.limitValueTemplates.Add(new LimitValueTemplate(templateValue.Name, templateValue.Color, templateValue.Index));
                    }
                }
            }

            return this.limitValueTemplates;
        }
    }

    [DoNotSerializeToUi]
    public JobSettings Settings => colorQuality.Settings;
    public event SelectedJobSequenceChangedEventHandler SelectedSequenceChanged;

    public JobTarget JobTarget { get; }

    /// <summary>
    /// Hides the base Dispose with new. It detaches the job event and releases the property-changed
    /// handler, but leaves the caches filled.
    /// </summary>
    public new void Dispose()
    {
        if (this.colorQuality != null)
        {
            this.colorQuality.SequenceChanged -= OnSequenceChanged;
        }

        this.propertyChangedHandlerManager?.Dispose();
        this.propertyChangedHandlerManager = null;
    }

    /// <summary>
    /// Returns null when no job is bound or no sequence matches the stored oid, for example before
    /// any SequenceChanged event.
    /// </summary>
    public JobSequence TryGetSelectedSequence()
    {
        return this.colorQuality?.JobSequences.FirstOrDefault(i => i.Oid == this.currentSelectedSequenceOid);
    }

    private void OnSequenceChanged(SelectedJobSequenceChangedEventArgs sequenceChangedEventArgs)
    {
        // Repeated events for the same sequence are ignored, so caches are not thrown away and
        // listeners are not notified without a real change.
        if (this.currentSelectedSequenceOid == sequenceChangedEventArgs.SelectedJobSequenceOid)
        {
            return;
        }

        // The oid is stored before TriggerUpdate and before the event is forwarded, so any rebuild
        // triggered by those notifications already sees the new sequence.
        this.currentSelectedSequenceOid = sequenceChangedEventArgs.SelectedJobSequenceOid;

        TriggerUpdate();

        SelectedSequenceChanged?.Invoke(sequenceChangedEventArgs);
    }


    /// <summary>
    /// Drops only the sequence-dependent data. Limit hull caches are kept because their inputs
    /// (target, condition, template, attribute settings) do not involve the sequence. Measurement
    /// tuples are kept because their key contains the sequence oid.
    /// </summary>
    private void TriggerUpdate()
    {
        this.stripComparisonElementsByCondition = null; // Dirty
        this.toneValueChartDataByCondition = null; // Dirty
        this.spotColorToneValueChartDataByCondition = null; // Dirty
        // The custom property container is also rebuilt after each sequence change, which calls
        // the property type service again.
        this.customPropertyTypeContainer = null;
        this.colorCoordinateDataTupleByCondition = null;
        // The names passed are those of the chart methods, so bound widgets know to call them
        // again for fresh data.
        OnPropertyChanged(nameof(ComparisonElements));
        OnPropertyChanged(nameof(this.ToneValueChartData));
    }

    /// <summary>
    /// Returns null when the job has no target measurements at all, but an empty list when
    /// measurements exist and none is a full-tone primary for the given index. Callers must handle
    /// both cases.
    /// </summary>
    private List<JobMeasurement> GetTargetsForTheGivenColorIndex(ProcessColorIndex processColorIndex)
    {
        var collection = this.colorQuality?.Target?.Measurements;

        if (collection == null || !collection.Any())
        {
            return null;
        }

        return collection.Where(t => t.GetMetaDataAs<JobMeasurementMetaDataCmykPrint>().IsFullTonePrimaryFor(processColorIndex)).ToList();
    }

    private JobMeasurement GetFirstTargetForTheGivenColorIndex(ProcessColorIndex processColorIndex)
    {
        var targets = this.GetTargetsForTheGivenColorIndex(processColorIndex);
        // Collapses both the null and the empty case from GetTargetsForTheGivenColorIndex into
        // null.
        return targets is { Count: > 0 } ? targets.First() : null;
    }

    [DoNotSerializeToUi]
    public ToneValueChartData ToneValueChartData(Guid conditionOid)
    {
        // Preparation runs under the cache lock, but the lookup below runs outside it.
        EnsureToneValueChartDataPrepared(conditionOid);

        return this.toneValueChartDataByCondition.TryGetValue(conditionOid, out var data) ? data : null;
    }

    private void EnsureToneValueChartDataPrepared(Guid conditionOid)
    {
        lock (toneValueChartDataByConditionLocker)
        {
            // The result of CreateChart is stored even when it is null. The ContainsKey check then
            // prevents a rebuild for that condition until the next TriggerUpdate or Initialize.
            this.toneValueChartDataByCondition ??= new Dictionary<Guid, ToneValueChartData>();

            if (this.toneValueChartDataByCondition.ContainsKey(conditionOid))
            {
                return;
            }

            var condition = FindCorrespondingCondition(conditionOid);
            // The chart is built for the selected sequence, which may be null when nothing is
            // selected yet.
            toneValueChartDataByCondition[conditionOid] = toneValueChartService.CreateChart(condition, this.TryGetSelectedSequence());
        }
    }

    /// <summary>
    /// Wraps the single chart for the condition in a one-entry dictionary whose key is fixed and
    /// does not depend on conditionOid. The value is null when no chart was stored.
    /// </summary>
    public Dictionary<Guid, SpotColorToneValueChartData> SpotColorToneValueChartData(Guid conditionOid)
    {
        EnsureSpotColorToneValueChartDataPrepared(conditionOid);
        return new Dictionary<Guid, SpotColorToneValueChartData>
        {
            [Guid.Empty] = this.spotColorToneValueChartDataByCondition.TryGetValue(conditionOid, out var data) ? data : null
        };
    }

    private void EnsureSpotColorToneValueChartDataPrepared(Guid conditionOid)
    {
        lock (spotColorToneValueChartDataByConditionLocker)
        {
            this.spotColorToneValueChartDataByCondition ??= new Dictionary<Guid, SpotColorToneValueChartData>();

            if (this.spotColorToneValueChartDataByCondition.ContainsKey(conditionOid))
            {
                return;
            }

            var condition = FindCorrespondingCondition(conditionOid);
            var sequence = this.TryGetSelectedSequence();
            var measurements = GetSpotColorMeasurements(sequence);

            // With no selected sequence, -1 is passed as the sequence number and the measurements
            // are null.
            spotColorToneValueChartDataByCondition[conditionOid] = spotColorToneValueChartService.CreateChart(condition, measurements, sequence?.Sequence ?? -1);
        }
    }

    /// <summary>
    /// Combines the target's spot color full tones with the selected sequence's spot color
    /// breakdown measurements, in that order. Null is returned if either the sequence's
    /// measurements or the target's measurements are missing, but empty filtered lists still give a
    /// list.
    /// </summary>
    private IList<JobMeasurement> GetSpotColorMeasurements(AbstractJobSequence jobSequence)
    {
        var sequenceMeasurements = jobSequence?.Measurements?.Where(FilterCurrentSpotColorBreakdownMeasurements).ToList();

        if (sequenceMeasurements == null)
        {
            return null;
        }

        var targetTMeasurements =
            this.colorQuality?.Target?.Measurements?.Where(FilterCurrentSpotColorFullToneMeasurements).ToList();
        if (targetTMeasurements == null)
        {
            return null;
        }
        var ret = new List<JobMeasurement>();
        ret.AddRange(targetTMeasurements);
        ret.AddRange(sequenceMeasurements);
        return ret;
    }

    private static bool FilterCurrentSpotColorFullToneMeasurements(JobMeasurement measurement)
    {
        var cmykMetaData = measurement.GetMetaData<JobMeasurementMetaDataCmykPrint>();

        // A FulltoneId of -1 marks a spot color full tone. The breakdown filter below selects
        // exactly the complementary spot color measurements.
        return cmykMetaData.IsSpotColor() && cmykMetaData.FulltoneId == -1;
    }

    private static bool FilterCurrentSpotColorBreakdownMeasurements(JobMeasurement measurement)
    {
        var cmykMetaData = measurement.GetMetaData<JobMeasurementMetaDataCmykPrint>();

        return cmykMetaData.IsSpotColor() && cmykMetaData.FulltoneId != -1;
    }

    [DoNotSerializeToUi]
    public IList<StripComparisonElements> ComparisonElements(Guid conditionOid)
    {
        // Unlike the tone value charts, this cache is filled without a lock.
        EnsureStripComparisonChartDataPrepared(conditionOid);

        return this.stripComparisonElementsByCondition.TryGetValue(conditionOid, out var comparisons) ? comparisons : null;
    }

    private void EnsureStripComparisonChartDataPrepared(Guid conditionOid)
    {
        this.stripComparisonElementsByCondition ??= new Dictionary<Guid, List<StripComparisonElements>>();

        if (this.stripComparisonElementsByCondition.ContainsKey(conditionOid))
        {
            return;
        }

        // Without a limit template, nothing is stored for the condition. The method returns null,
        // and every later call logs the error again and retries.
        if (colorQuality.Settings?.LimitTemplate == null)
        {
            this.logger.Error("Could not get limit template settings - cannot create strip comparison chart.");
            return;
        }

        var limitTemplate = colorQuality.Settings.LimitTemplate;

        var condition = FindCorrespondingCondition(conditionOid);

        // The chart is built for a one-element sequence list holding the current selection, which
        // may be null, and compares against all target measurements.
        this.stripComparisonElementsByCondition[conditionOid] = stripComparisonService.CreateChart(colorQuality.Settings.TemplateData.GetLimitPreference(),
            new List<JobSequence> { TryGetSelectedSequence() }, limitTemplate, condition, this.TargetJobMeasurements, true);
    }

    /// <summary>
    /// This data source always reports CMYK content, whatever job it is bound to.
    /// </summary>
    public bool IsCmykMeasurement()
    {
        return true;
    }

    public bool IsCmyk()
    {
        return true;
    }

    private IReadOnlyCollection<IEntityWithAttributeContext> CollectEntitiesWithAttributeContexts(IReadOnlyList<JobCondition> conditions,
        JobSequence sequence)
    {
        // An empty list, not null, is returned when the target, the conditions or the sequence is
        // missing, so callers can enumerate it directly.
        if (colorQuality?.Target == null || conditions == null || sequence == null)
        {
            return new List<IEntityWithAttributeContext>();
        }

        var target = colorQuality?.Target;
        return colorQualityService.CreateEntitiesWithAttributeContextForGivenSequence(conditions, sequence, target);
    }

    private void EnsureMeasurementsTargetTupleByConditionExists()
    {
        lock (this.conditionUpdateLock)
        {
            this.measurementsTargetTuplesByCondition ??= new Dictionary<Tuple<Guid, Guid>, MeasurementsTargetTuple>();
        }
    }

    public MeasurementsTargetTuple GetMeasurementsTargetTuples(JobCondition condition)
    {
        lock (this.conditionUpdateLock)
        {
            var sequence = this.TryGetSelectedSequence();

            // This empty fallback is not cached, so a later call after a sequence is selected
            // builds and stores the real tuple.
            if (colorQuality?.Target == null || sequence == null || condition == null)
            {
                return new MeasurementsTargetTuple(new List<IEntityWithAttributeContext>(), new List<AttributeContext>());
            }

            this.EnsureMeasurementsTargetTupleByConditionExists();
            // The key uses the condition's ConditionOid together with the sequence Oid. For
            // example, two sequences viewed under the same condition occupy two separate entries.
            var key = new Tuple<Guid, Guid>(condition.ConditionOid, sequence.Oid);
            if (!this.measurementsTargetTuplesByCondition.ContainsKey(key))
            {
                var tuple = new MeasurementsTargetTuple(
                    CollectEntitiesWithAttributeContexts([condition], sequence),
                    new List<AttributeContext>());
                this.measurementsTargetTuplesByCondition.Add(key, tuple);
                return tuple;
            }

            return this.measurementsTargetTuplesByCondition[key];
        }
    }

    public MeasurementsTargetTuple GetMeasurementsTargetTuplesForAllConditions()
    {
        // Not cached: each call rebuilds entities for all conditions in ascending Sequence order,
        // for the current selection.
        return new MeasurementsTargetTuple(CollectEntitiesWithAttributeContexts(this.JobConditions.OrderBy(c => c.Sequence).ToList(), this.TryGetSelectedSequence()),
            new List<AttributeContext>());
    }

    public INameable GetElement(Guid oid)
    {
        return colorQualityService.GetElement(colorQuality, oid);
    }

    /// <summary>
    /// The four accessors below share one preparation step, which fills all four caches for a delta
    /// type at once. Each accessor then reads its own cache.
    /// </summary>
    public ImprovedObservableCollection<IChartSample> ColorCoordinates(ProcessColorIndex processColorIndex, CieLabChartDeltaType cieLabChartDeltaType, Guid conditionOid)
    {
        EnsureColorCoordinatesPrepared(processColorIndex, cieLabChartDeltaType, conditionOid);
        var data = this.colorCoordinateDataTupleByCondition[processColorIndex][conditionOid];
        return data.ColorCoordinatesCache[cieLabChartDeltaType];
    }

    public Dictionary<string, double[]> StandardCoordinates(ProcessColorIndex processColorIndex, CieLabChartDeltaType cieLabChartDeltaType, Guid conditionOid)
    {
        EnsureColorCoordinatesPrepared(processColorIndex, cieLabChartDeltaType, conditionOid);
        var data = this.colorCoordinateDataTupleByCondition[processColorIndex][conditionOid];
        return data.StandardCoordinatesCache[cieLabChartDeltaType];
    }

    public ImprovedObservableCollection<StdIlluminant> AllStdIlluminants(ProcessColorIndex processColorIndex, CieLabChartDeltaType cieLabChartDeltaType, Guid conditionOid)
    {
        EnsureColorCoordinatesPrepared(processColorIndex, cieLabChartDeltaType, conditionOid);
        var data = this.colorCoordinateDataTupleByCondition[processColorIndex][conditionOid];
        return data.AllStdIlluminantsCache[cieLabChartDeltaType];
    }

    public string FirstIlluminant(ProcessColorIndex processColorIndex, CieLabChartDeltaType cieLabChartDeltaType, Guid conditionOid)
    {
        EnsureColorCoordinatesPrepared(processColorIndex, cieLabChartDeltaType, conditionOid);
        var data = this.colorCoordinateDataTupleByCondition[processColorIndex][conditionOid];
        return data.FirstIlluminantCache[cieLabChartDeltaType];
    }

    private void EnsureColorCoordinatesPrepared(ProcessColorIndex processColorIndex, CieLabChartDeltaType cieLabChartDeltaType, Guid conditionOid)
    {
        // Undefined is rejected before any cache entry is created, so no empty entry is left
        // behind for it.
        if (ProcessColorIndex.Undefined == processColorIndex)
        {
            throw new ArgumentOutOfRangeException(nameof(processColorIndex), $"{nameof(processColorIndex)} cannot be Undefined");
        }

        if (this.colorCoordinateDataTupleByCondition == null)
        {
            this.colorCoordinateDataTupleByCondition = new Dictionary<ProcessColorIndex, IDictionary<Guid, ColorCoordinateDataTuple>>();
        }

        // Checking only ColorCoordinatesCache is enough, because the four caches are always filled
        // together below.
        if (this.colorCoordinateDataTupleByCondition.ContainsKey(processColorIndex) &&
            this.colorCoordinateDataTupleByCondition[processColorIndex].ContainsKey(conditionOid) &&
            this.colorCoordinateDataTupleByCondition[processColorIndex][conditionOid].ColorCoordinatesCache.ContainsKey(cieLabChartDeltaType))
        {
            return;
        }

        if (!this.colorCoordinateDataTupleByCondition.ContainsKey(processColorIndex))
        {
            this.colorCoordinateDataTupleByCondition[processColorIndex] = new Dictionary<Guid, ColorCoordinateDataTuple>();
        }

        if (!this.colorCoordinateDataTupleByCondition[processColorIndex].ContainsKey(conditionOid))
        {
            this.colorCoordinateDataTupleByCondition[processColorIndex][conditionOid] = new ColorCoordinateDataTuple();
        }

        var target = this.GetTargetsForTheGivenColorIndex(processColorIndex);
        var condition = FindCorrespondingCondition(conditionOid);
        // The delta type is only the cache key, since the service call does not receive it. Each
        // delta type requested for the same index and condition triggers its own call with the
        // same inputs.
        this.colorQualityService.CreateColorCoordinateData(colorQuality, target, TryGetSelectedSequence(), condition, out var chartSamples, out var stdCoordinates, out var stdIlluminants,
            out var selectedIlluminant);
        // Dictionary.Add would throw on a duplicate key. The early return above ensures the delta
        // type is absent on this path, as long as calls are not concurrent.
        this.colorCoordinateDataTupleByCondition[processColorIndex][conditionOid].ColorCoordinatesCache.Add(cieLabChartDeltaType, chartSamples);
        this.colorCoordinateDataTupleByCondition[processColorIndex][conditionOid].StandardCoordinatesCache.Add(cieLabChartDeltaType, stdCoordinates);
        this.colorCoordinateDataTupleByCondition[processColorIndex][conditionOid].AllStdIlluminantsCache.Add(cieLabChartDeltaType, stdIlluminants);
        this.colorCoordinateDataTupleByCondition[processColorIndex][conditionOid].FirstIlluminantCache.Add(cieLabChartDeltaType, selectedIlluminant);
    }

    /// <summary>
    /// Creates the nested dictionaries and an empty limits tuple for the index and condition, if
    /// missing. The limit methods can then index straight into them.
    /// </summary>
    private void EnsureCieLabChartLimitsTupleByConditionExistsForCondition(ProcessColorIndex processColorIndex, Guid conditionOid)
    {
        if (ProcessColorIndex.Undefined == processColorIndex)
        {
            throw new ArgumentOutOfRangeException(nameof(processColorIndex), $"{nameof(processColorIndex)} cannot be Undefined");
        }

        this.cieLabChartLimitsTupleByCondition ??= new Dictionary<ProcessColorIndex, IDictionary<Guid, CieLabChartLimitsTuple>>();

        if (!this.cieLabChartLimitsTupleByCondition.ContainsKey(processColorIndex))
        {
            this.cieLabChartLimitsTupleByCondition[processColorIndex] = new Dictionary<Guid, CieLabChartLimitsTuple>();
        }

        if (!this.cieLabChartLimitsTupleByCondition[processColorIndex].ContainsKey(conditionOid))
        {
            this.cieLabChartLimitsTupleByCondition[processColorIndex][conditionOid] = new CieLabChartLimitsTuple();
        }
    }

    /// <summary>
    /// Returns the a*b* limit hulls for the first full-tone target of the color index. For example,
    /// the first call for a given index, delta type and condition asks the hull service and caches
    /// the result; a second identical call returns the cached list.
    /// </summary>
    public List<double[][]> LimitHullsAb(ProcessColorIndex processColorIndex, CieLabChartDeltaType cieLabChartDeltaType, Guid conditionOid)
    {
        var limitTemplate = colorQuality?.Settings?.LimitTemplate;
        var attributeSettings = colorQuality?.Settings?.JobAttributeSettings;
        var condition = FindCorrespondingCondition(conditionOid);
        var target = GetFirstTargetForTheGivenColorIndex(processColorIndex);

        // An empty list is returned and nothing is cached when any input is missing, so a later
        // call retries once the settings or target exist.
        if (cieLabChartDeltaType == null || target == null || condition == null || limitTemplate == null || attributeSettings == null)
        {
            return new List<double[][]>();
        }

        this.EnsureCieLabChartLimitsTupleByConditionExistsForCondition(processColorIndex, conditionOid);

        if (!this.cieLabChartLimitsTupleByCondition[processColorIndex][conditionOid].LimitHullsAbCache.TryGetValue(cieLabChartDeltaType, out var limitValues))
        {
            limitValues = this.limitHullService.GetLimitHullsAb(colorQuality.Settings.TemplateData.GetLimitPreference(), cieLabChartDeltaType.TypeEnum, target, attributeSettings,
                condition, limitTemplate);

            this.cieLabChartLimitsTupleByCondition[processColorIndex][conditionOid].LimitHullsAbCache.Add(cieLabChartDeltaType, limitValues);
        }

        return limitValues;
    }

    /// <summary>
    /// Same flow as LimitHullsAb, but for the L* limits, which have their own cache per delta type.
    /// </summary>
    public List<double[]> LimitL(ProcessColorIndex processColorIndex, CieLabChartDeltaType cieLabChartDeltaType, Guid conditionOid)
    {
        var limitTemplate = colorQuality?.Settings?.LimitTemplate;
        var attributeSettings = colorQuality?.Settings?.JobAttributeSettings;
        var condition = FindCorrespondingCondition(conditionOid);
        var target = GetFirstTargetForTheGivenColorIndex(processColorIndex);

        if (cieLabChartDeltaType == null || target == null || condition == null || limitTemplate == null || attributeSettings == null)
        {
            return new List<double[]>();
        }

        this.EnsureCieLabChartLimitsTupleByConditionExistsForCondition(processColorIndex, conditionOid);

        // The cache is keyed by the delta type object, while the service receives only its
        // TypeEnum.
        if (!this.cieLabChartLimitsTupleByCondition[processColorIndex][conditionOid].LimitLCache.TryGetValue(cieLabChartDeltaType, out var limits))
        {
            limits = this.limitHullService.GetLimitHullsL(colorQuality.Settings.TemplateData.GetLimitPreference(), cieLabChartDeltaType.TypeEnum, target, attributeSettings, condition,
                limitTemplate);

            this.cieLabChartLimitsTupleByCondition[processColorIndex][conditionOid].LimitLCache.Add(cieLabChartDeltaType, limits);
        }

        return limits;
    }

    /// <summary>
    /// Same flow as the two methods above, for the full Lab limit hulls stored in LimitHullsCache.
    /// </summary>
    public List<double[]> LimitHulls(ProcessColorIndex processColorIndex, CieLabChartDeltaType cieLabChartDeltaType, Guid conditionOid)
    {
        var limitTemplate = colorQuality?.Settings?.LimitTemplate;
        var attributeSettings = colorQuality?.Settings?.JobAttributeSettings;
        var condition = this.FindCorrespondingCondition(conditionOid);
        var target = GetFirstTargetForTheGivenColorIndex(processColorIndex);

        if (cieLabChartDeltaType == null || target == null || condition == null || limitTemplate == null || attributeSettings == null)
        {
            return new List<double[]>();
        }

        this.EnsureCieLabChartLimitsTupleByConditionExistsForCondition(processColorIndex, conditionOid);

        if (!this.cieLabChartLimitsTupleByCondition[processColorIndex][conditionOid].LimitHullsCache.TryGetValue(cieLabChartDeltaType, out var limitHulls))
        {
            limitHulls = limitHullService.GetLimitHullsLab(colorQuality.Settings.TemplateData.GetLimitPreference(), cieLabChartDeltaType.TypeEnum, target, attributeSettings,
                condition, limitTemplate);

            this.cieLabChartLimitsTupleByCondition[processColorIndex][conditionOid].LimitHullsCache.Add(cieLabChartDeltaType, limitHulls);
        }

        return limitHulls;
    }

    /// <summary>
    /// Keeps only the delta types whose EnoughLimits check passes against the attribute type oids
    /// of the job and target limits, in input order. For example, if three types are passed and two
    /// have enough limits, those two are returned.
    /// </summary>
    public List<CieLabChartDeltaType> RestrictCieLabChartDeltaTypes(ProcessColorIndex processColorIndex, IEnumerable<CieLabChartDeltaType> allCieLabChartDeltaTypes,
        Guid conditionOid)
    {
        var condition = FindCorrespondingCondition(conditionOid);

        if (condition == null)
        {
            return new List<CieLabChartDeltaType>();
        }

        var restrictedCieLabChartTypes = new List<CieLabChartDeltaType>();
        var target = this.GetFirstTargetForTheGivenColorIndex(processColorIndex);
        // The limits are fetched once per call. The target passed may be null when the color index
        // has no full-tone target.
        var jobLimits = colorQualityService.GetTargetAndJobLimits(colorQuality.Settings.TemplateData.GetLimitPreference(), condition, target);

        foreach (var cieLabChartDeltaType in allCieLabChartDeltaTypes)
        {
            // The projection is lazy, so it is enumerated again for each delta type that
            // EnoughLimits inspects.
            var limitsOids = jobLimits.Select(i => i.AttributeTypeOid);

            if (cieLabChartDeltaType.EnoughLimits(limitsOids))
            {
                restrictedCieLabChartTypes.Add(cieLabChartDeltaType);
            }
        }

        return restrictedCieLabChartTypes;
    }

    [DoNotSerializeToUi]
    public IList<IEvaluationConditionWithConditionOidAndName> ConditionNameAndOidList => this.JobConditions?.OrderBy(c => c.Sequence).ToList<IEvaluationConditionWithConditionOidAndName>() ?? new List<IEvaluationConditionWithConditionOidAndName>();

    [DoNotSerializeToUi]
    public Guid DefaultConditionOid => this.DefaultCondition?.Oid ?? Guid.Empty;

    [DoNotSerializeToUi]
    public bool ConditionSelectionEnabled
    {
        get => this.conditionSelectionEnabled;
        private set
        {
            // SetValue is only reached when the value really changes.
            if (this.conditionSelectionEnabled == value)
            {
                return;
            }

            this.SetValue(ref this.conditionSelectionEnabled, value, nameof(ConditionSelectionEnabled));
        }
    }

    [DoNotSerializeToUi]
    public bool LimitSelectionEnabled
    {
        get => this.limitSelectionEnabled;
        private set
        {
            if (this.limitSelectionEnabled == value)
            {
                return;
            }

            this.SetValue(ref this.limitSelectionEnabled, value, nameof(LimitSelectionEnabled));
        }
    }

    public JobType JobType => this.colorQuality?.JobType ?? JobType.Undefined;

    [DoNotSerializeToUi]
    public SmallCustomPropertyTypeContainer CustomPropertyTypeContainer
    {
        get
        {
            // Built once and then reused until TriggerUpdate clears it on a sequence change.
            if (this.customPropertyTypeContainer != null)
            {
                return this.customPropertyTypeContainer;
            }

            // The async call runs on the thread pool and .Result blocks the caller until it
            // finishes. A failure surfaces as an AggregateException from .Result.
            var allPropertyTypes = Task.Run(() => propertyTypeService.GetPropertyTypesWithReadPermissionAsync(
                [
                    CustomPropertiesType.ColorQualityJob,
                    CustomPropertiesType.ColorQualityTarget,
                    CustomPropertiesType.ColorQualitySample
                ],
                CancellationToken.None))
                .Result;

            return this.customPropertyTypeContainer = colorQualityService.CreateCustomPropertyContainerForColorQuality(allPropertyTypes);
        }
    }

    /// <summary>
    /// These fall back to 0, false and a fresh settings object when no job or settings are bound.
    /// The fallback settings object is a new instance on every access.
    /// </summary>
    public int PassedIndex => this.colorQuality?.Settings?.PassedIndex ?? 0;
    public bool IsTemplate => this.colorQuality?.IsTemplate ?? false;
    public JobVisibilitySettings VisibilitySettings => this.colorQuality?.Settings?.TemplateData?.JobVisibilitySettings ?? new JobVisibilitySettings();

    /// <summary>
    /// An unknown oid is logged and answered with the default condition, so charts for a missing
    /// condition show default-condition data. The result is null only when there is no default
    /// condition either.
    /// </summary>
    private JobCondition FindCorrespondingCondition(Guid conditionOid)
    {
        var result = this.JobConditions?.FirstOrDefault(c => c.Oid == conditionOid);

        if (result != null)
        {
            return result;
        }

        this.logger.ErrorFormat("Cannot find corresponding condition to Oid {0} use default condition", conditionOid);
        return DefaultCondition;
    }

    private void UpdateConditionAndLimitSelectionEnabled()
    {
        // The two flags default differently when settings are missing: condition selection is off
        // and limit selection is on.
        ConditionSelectionEnabled = colorQuality.Settings?.TemplateData?.JobVisibilitySettings?.JobVisibilityWidgetVisibilitySettings?.ConditionSelection ?? false;
        LimitSelectionEnabled = colorQuality.Settings?.TemplateData?.JobVisibilitySettings?.JobVisibilityWidgetVisibilitySettings?.LimitSelection ?? true;
    }
}
