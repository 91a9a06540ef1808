/*
 * Builds the chart and table data that the color quality widgets show for one target measurement
 * of one job. Initialize binds the job and the target. After that, each chart member fills a
 * dictionary cache on first use, keyed by condition Oid and, where needed, by CIE Lab delta type
 * or attribute Oid, by calling the injected color quality, limit hull and tone value services.
 * When the job raises SequenceChanged, TriggerUpdate sets those caches to null, announces the
 * changed chart properties and passes the event on to SelectedSequenceChanged. The job's
 * visibility settings drive the two selection-enabled flags. Spectral widget data is laid out on
 * one wavelength grid that covers the target's measurement in every non-deleted sequence.
 */
using Selratia.Domain.Abstractions.Notification;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes;
using Selratia.Domain.Constants;
using Selratia.Domain.Constants.Attributes;
using Selratia.Domain.DataContext.DataSource.Interface;
using Selratia.Domain.DataContext.WidgetDataSource;
using Selratia.Domain.DbEntities;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;
using Selratia.Domain.DbEntities.ColorQualityAggregate.JobVisibility;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Services.Job;
using Selratia.Domain.Interfaces.Ui.Widgets;
using Selratia.Domain.Notification;
using Selratia.Domain.Constants;
using Selratia.Domain.Constants.Attributes;
using Selratia.Domain.Events;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Tuples.CustomProperties;
using Selratia.Domain.Tuples;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Framework.Collections;
using Selratia.Produce.Cq.Entities.Constants;
using Selratia.Spectrometer.Abstractions.Constants;
using Newtonsoft.Json;
using Semver;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.DataContext.ColorQualityDataContext.DataSource;

/// <summary>
/// Most members dereference ColorQuality without a null check, so Initialize must run before them;
/// the target measurement itself may be null, and several members then return empty results instead
/// of computing.
/// </summary>
public class TargetViewDataSource :
    NotifyingObject,
    IDataSource,
    IHasSpectralCurvesConditionNameAndOidListAndDefaultConditionOid,
    IHasSpectralCurves,
    IHasSelectedJobSequenceChangedEvent,
    IHasConditionNameAndOidListAndDefaultConditionOid,
    IHasIsTemplate,
    IHasJobVisibilitySettings,
    IHasColorCoordinateData2DLimitTemplateConditionNameAndOidListAndDefaultConditionOid,
    IHasColorCoordinateData,
    IHasLimitTemplate,
    IHasLimitSelectionEnabledParameter,
    ICanRestrictCieLabChartTypes,
    IHasColorCoordinateData3DLimitTemplateConditionNameAndOidListAndDefaultConditionOid,
    IHasSamplesAndTargetContexts,
    IHasSamplesAndTargetContextsBase,
    IHasJobSettings,
    IHasJobConditions,
    IHasDefaultJobCondition,
    IHasJobType,
    IHasCustomPropertyContainer,
    IHasNumericTrendCurvesAndLimitTemplateAndOidListAndDefaultConditionOidAndJobType,
    IHasNumericTrendCurves,
    IHasTargetSequenceConditionsLimitPassed,
    IHasTargetSequenceConditionsLimit,
    IHasTargetJobMeasurements,
    IHasSettingsPassedIndex,
    IHasSpectralDataForWidget
{
    private readonly IColorQualityService colorQualityService;
    private readonly ILimitHullService limitHullService;
    private readonly ToneValueChartService toneValueChartService;
    protected readonly IColibriLoggerSingleton Logger;
    private readonly IPropertyTypeService propertyTypeService;
    /// <summary>
    /// Taken only by the measurements-target cache members; C# lock is reentrant, so nested
    /// acquisition within one thread does not block.
    /// </summary>
    private readonly object conditionUpdateLock = new object();
    /// <summary>
    /// May be null; its Id selects the matching measurement in every sequence.
    /// </summary>
    private JobMeasurement targetMeasurement;
    protected ColorQuality ColorQuality;
    private PropertyChangedHandlerManager propertyChangedHandlerManager;
    /// <summary>
    /// Built once on first read and never reset, not even by TriggerUpdate or a later Initialize.
    /// </summary>
    private IList<LimitValueTemplate> limitValueTemplates;
    /// <summary>
    /// This and the caches below are set to null by TriggerUpdate and rebuilt lazily on the next
    /// read.
    /// </summary>
    private IDictionary<Guid, ToneValueChartData> toneValueChartDataByCondition;
    private IDictionary<Guid, SpectralCurvesTuple> spectralCurvesTupleByCondition;
    private IDictionary<Guid, ColorCoordinateDataTuple> colorCoordinateDataTupleByCondition;
    /// <summary>
    /// Keyed first by the requested condition Oid, then by attribute Oid.
    /// </summary>
    private IDictionary<Guid, Dictionary<Guid, NumericTrendChartData>> trendChartDataByCondition;
    private IDictionary<Guid, CieLabChartLimitsTuple> cieLabChartLimitsTupleByCondition;
    private IDictionary<Guid, MeasurementsTargetTuple> measurementsTargetTuplesByCondition;
    /// <summary>
    /// Backing fields of the selection-enabled flags, written only through
    /// UpdateConditionAndLimitSelectionEnabled.
    /// </summary>
    private bool conditionSelectionEnabled;
    private bool limitSelectionEnabled;
    private SmallCustomPropertyTypeContainer customPropertyTypeContainer;

    public TargetViewDataSource(
        IColorQualityService colorQualityService,
        ILimitHullService limitHullService,
        ToneValueChartService toneValueChartService,
        IColibriLoggerSingleton logger,
        IPropertyTypeService propertyTypeService) {
        this.colorQualityService = colorQualityService;
        this.limitHullService = limitHullService;
        this.toneValueChartService = toneValueChartService;
        Logger = logger;
        this.propertyTypeService = propertyTypeService;
    }

    /// <summary>
    /// Throws when cq is null; tm may be null. Calling it again rebinds to another job, but it does
    /// not clear the caches, which only TriggerUpdate clears.
    /// </summary>
    public virtual void Initialize(JobMeasurement tm, ColorQuality cq) {
        if (cq == null) {
            throw new NullReferenceException();
        }

        targetMeasurement = tm;
        // Detaches from the previously bound job before replacing it, so that job's sequence
        // changes no longer reach this instance.
        if (ColorQuality != null) ColorQuality.SequenceChanged -= OnSequenceChanged;
        ColorQuality = cq;

        // The subscription is removed again in Dispose, and the previous job's subscription is
        // removed above, so only one subscription remains.
        ColorQuality.SequenceChanged += OnSequenceChanged;

        // The handler manager is recreated only when visibility settings exist; it re-evaluates
        // the flags whenever the JobVisibilitySettings property of the template data changes.
        var jobVisibilitySettings = ColorQuality.Settings?.TemplateData?.JobVisibilitySettings;
        if (jobVisibilitySettings != null) {
            propertyChangedHandlerManager?.Dispose();
            propertyChangedHandlerManager = new PropertyChangedHandlerManager();
            propertyChangedHandlerManager.AddPropertyChangedHandler(
                ColorQuality.Settings.TemplateData, nameof(JobVisibilitySettings), UpdateConditionAndLimitSelectionEnabled);
        }

        // Evaluated once here because the handler above fires only on later changes.
        UpdateConditionAndLimitSelectionEnabled();
    }

    /// <summary>
    /// Any null link in the settings chain gives condition selection false and limit selection
    /// true.
    /// </summary>
    private void UpdateConditionAndLimitSelectionEnabled() {
        ConditionSelectionEnabled = ColorQuality.Settings?.TemplateData?.JobVisibilitySettings
                                        ?.JobVisibilityWidgetVisibilitySettings?.ConditionSelection ?? false;
        LimitSelectionEnabled = ColorQuality.Settings?.TemplateData?.JobVisibilitySettings
                                    ?.JobVisibilityWidgetVisibilitySettings?.LimitSelection ?? true;
    }

    /// <summary>
    /// Undoes both subscriptions made in Initialize; the caches are left as they are.
    /// </summary>
    public virtual void Dispose() {
        if (ColorQuality != null) ColorQuality.SequenceChanged -= OnSequenceChanged;

        propertyChangedHandlerManager?.Dispose();
        propertyChangedHandlerManager = null;
    }

    /// <summary>
    /// Caches are cleared before the event is forwarded, so subscribers that read chart data during
    /// the event get freshly computed values.
    /// </summary>
    protected virtual void OnSequenceChanged(SelectedJobSequenceChangedEventArgs sequenceChangedEventArgs) {
        TriggerUpdate();

        SelectedSequenceChanged?.Invoke(sequenceChangedEventArgs);
    }

    /// <summary>
    /// Nulling a cache is enough, because each Ensure method recreates the dictionary on first
    /// access. Only four property notifications are raised, although the limit, measurement-tuple
    /// and custom-property caches are cleared as well.
    /// </summary>
    protected virtual void TriggerUpdate() {
        spectralCurvesTupleByCondition = null;
        trendChartDataByCondition = null;
        measurementsTargetTuplesByCondition = null;
        toneValueChartDataByCondition = null;
        colorCoordinateDataTupleByCondition = null;
        cieLabChartLimitsTupleByCondition = null;
        customPropertyTypeContainer = null;

        OnPropertyChanged(nameof(ColorCoordinates));
        OnPropertyChanged(nameof(SpectralCurves));
        OnPropertyChanged(nameof(TrendChartData));
        OnPropertyChanged(nameof(ToneValueChartData));
    }

    /// <summary>
    /// Returns null when the job, its target or the target's measurements are missing; otherwise a
    /// new list each call with the measurements whose Id equals the bound target's.
    /// </summary>
    [DoNotSerializeToUi]
    public virtual IList<JobMeasurement> TargetJobMeasurements =>
        ColorQuality?.Target?.Measurements?.Where(m => m.Id == targetMeasurement?.Id).ToList();

    [DoNotSerializeToUi]
    public JobCondition DefaultCondition => ColorQuality.DefaultCondition;

    /// <summary>
    /// The last enabled sequence; used as the source for tone value charts.
    /// </summary>
    [DoNotSerializeToUi]
    protected JobSequence JobSequence => ColorQuality.LastEnabledSequence;

    [DoNotSerializeToUi]
    public IReadOnlyCollection<JobCondition> JobConditions => ColorQuality.Conditions;

    [DoNotSerializeToUi]
    public JobMeasurement TargetMeasurement => targetMeasurement;

    /// <summary>
    /// Copies name, color and index of each limit template value; an absent template yields an
    /// empty list that stays cached.
    /// </summary>
    [DoNotSerializeToUi]
    public IList<LimitValueTemplate> LimitValueTemplates {
        get {
            if (limitValueTemplates == null) {
                limitValueTemplates = new List<LimitValueTemplate>();
                var lt = ColorQuality?.Settings?.LimitTemplate;
                if (lt != null) {
                    foreach (var jobLimitValueTemplate in lt.TemplateValues) {
                        limitValueTemplates.Add(new LimitValueTemplate(jobLimitValueTemplate.Name,
                            jobLimitValueTemplate.Color, jobLimitValueTemplate.Index));
                    }
                }
            }

            return limitValueTemplates;
        }
    }

    [DoNotSerializeToUi]
    public JobSettings Settings => ColorQuality.Settings;

    /// <summary>
    /// Unknown Oids fall back to DefaultCondition with an error log, so a cache entry stored under
    /// an unknown Oid holds default-condition data. The result can still be null if the job has no
    /// default condition.
    /// </summary>
    protected JobCondition FindCorrespondingCondition(Guid conditionOid) {
        var condition = JobConditions?.FirstOrDefault(c => c.Oid == conditionOid);
        if (condition != null) return condition;
        Logger.ErrorFormat("Cannot find corresponding condition to Oid {0} use default condition", conditionOid);
        return DefaultCondition;
    }

    #region ToneValueChart

    /// <summary>
    /// Computes on first request per condition Oid, then serves the cached chart until
    /// TriggerUpdate.
    /// </summary>
    [DoNotSerializeToUi]
    public ToneValueChartData ToneValueChartData(Guid conditionOid) {
        EnsureToneValueChartDataPrepared(conditionOid);
        return toneValueChartDataByCondition[conditionOid];
    }

    private void EnsureToneValueChartDataPrepared(Guid conditionOid) {
        if (toneValueChartDataByCondition == null) {
            toneValueChartDataByCondition = new Dictionary<Guid, ToneValueChartData>();
        }

        // Keyed by the requested Oid, not by the Oid of the condition actually resolved.
        if (toneValueChartDataByCondition.ContainsKey(conditionOid)) {
            return;
        }

        var condition = FindCorrespondingCondition(conditionOid);
        toneValueChartDataByCondition[conditionOid] = toneValueChartService.CreateChart(condition, JobSequence);
    }

    #endregion

    #region SpectralCurves

    /// <summary>
    /// Curves, minimum and maximum come from one cached tuple, so the first of the three calls for
    /// a condition serves all of them.
    /// </summary>
    [DoNotSerializeToUi]
    public ImprovedObservableCollection<ISpectralCurve> SpectralCurves(Guid conditionOid) {
        EnsureSpectralCurvesPrepared(conditionOid);

        return spectralCurvesTupleByCondition[conditionOid].Curves;
    }
    
    [DoNotSerializeToUi] 
    public ImprovedObservableCollection<ISpectralCurve> DeviationCurves(Guid conditionOid) {
        return null;
    }

    [DoNotSerializeToUi]
    public double MaxSpectralValue(Guid conditionOid) {
        EnsureSpectralCurvesPrepared(conditionOid);

        return spectralCurvesTupleByCondition[conditionOid].MaxValue;
    }

    [DoNotSerializeToUi]
    public double MinSpectralValue(Guid conditionOid) {
        EnsureSpectralCurvesPrepared(conditionOid);

        return spectralCurvesTupleByCondition[conditionOid].MinValue;
    }

    /// <summary>
    /// Prefers the target measurement's own geometry. Without a target, it reports transmission
    /// when any job condition uses transmission geometry. The == true comparison turns a null job
    /// or condition list into false.
    /// </summary>
    [DoNotSerializeToUi]
    public bool TransmissionMode {
        get {
            var measurementData = targetMeasurement?.GetDataAs<AbstractJobMeasurementData>();
            if (measurementData != null) {
                return measurementData.Geometry
                       == ColorQualitySpecularGeometryType.Transmission.GeometryTypeDatabaseValue;
            }

            return ColorQuality?.Conditions?.Any(c
                => c.Geometry == ColorQualitySpecularGeometryType.Transmission.GeometryTypeDatabaseValue) == true;
        }
    }

    /// <summary>
    /// A tuple is treated as cached only when its Curves are non-null, so a null result from the
    /// service is requested again on the next call.
    /// </summary>
    private void EnsureSpectralCurvesPrepared(Guid conditionOid) {
        if (spectralCurvesTupleByCondition == null) {
            spectralCurvesTupleByCondition = new Dictionary<Guid, SpectralCurvesTuple>();
        }

        if (spectralCurvesTupleByCondition.ContainsKey(conditionOid) &&
            spectralCurvesTupleByCondition[conditionOid].Curves != null) {
            return;
        }

        var condition = FindCorrespondingCondition(conditionOid);

        // The out values min and max are the range returned later by MinSpectralValue and
        // MaxSpectralValue.
        var curves = colorQualityService.CreateSpectralCurves(ColorQuality, targetMeasurement, condition,
            out var min, out var max);

        spectralCurvesTupleByCondition[conditionOid] = new SpectralCurvesTuple(curves, min, max);
    }

    #endregion

    #region ColorCoordinates

    /// <summary>
    /// This and the next three members share one preparation step and read its four caches for the
    /// same condition and delta type.
    /// </summary>
    public ImprovedObservableCollection<IChartSample> ColorCoordinates(CieLabChartDeltaType cieLabChartDeltaType,
        Guid conditionOid) {
        EnsureColorCoordinatesPrepared(cieLabChartDeltaType, conditionOid);

        return colorCoordinateDataTupleByCondition[conditionOid].ColorCoordinatesCache[cieLabChartDeltaType];
    }

    public Dictionary<string, double[]> StandardCoordinates(CieLabChartDeltaType cieLabChartDeltaType,
        Guid conditionOid) {
        EnsureColorCoordinatesPrepared(cieLabChartDeltaType, conditionOid);

        return colorCoordinateDataTupleByCondition[conditionOid].StandardCoordinatesCache[cieLabChartDeltaType];
    }

    public ImprovedObservableCollection<StdIlluminant> AllStdIlluminants(CieLabChartDeltaType cieLabChartDeltaType,
        Guid conditionOid) {
        EnsureColorCoordinatesPrepared(cieLabChartDeltaType, conditionOid);

        return colorCoordinateDataTupleByCondition[conditionOid].AllStdIlluminantsCache[cieLabChartDeltaType];
    }

    public string FirstIlluminant(CieLabChartDeltaType cieLabChartDeltaType, Guid conditionOid) {
        EnsureColorCoordinatesPrepared(cieLabChartDeltaType, conditionOid);

        return colorCoordinateDataTupleByCondition[conditionOid].FirstIlluminantCache[cieLabChartDeltaType];
    }

    /// <summary>
    /// Results are cached per condition Oid and per delta type. The service call itself receives no
    /// delta type; its four outputs are simply stored under the requested one.
    /// </summary>
    private void EnsureColorCoordinatesPrepared(CieLabChartDeltaType cieLabChartDeltaType, Guid conditionOid) {
        if (colorCoordinateDataTupleByCondition == null) {
            colorCoordinateDataTupleByCondition = new Dictionary<Guid, ColorCoordinateDataTuple>();
        }

        // Checking only ColorCoordinatesCache is enough because all four caches are filled
        // together below.
        if (colorCoordinateDataTupleByCondition.ContainsKey(conditionOid) &&
            colorCoordinateDataTupleByCondition[conditionOid].ColorCoordinatesCache.ContainsKey(cieLabChartDeltaType)) {
            return;
        }

        if (ColorQuality == null) {
            return;
        }

        var condition = FindCorrespondingCondition(conditionOid);
        colorQualityService.CreateColorCoordinateData(ColorQuality, targetMeasurement, condition,
            out var colorCoordinates,
            out var standardCoordinates,
            out var illuminants,
            out var firstIlluminant);
        // The first delta type requested for a condition creates the tuple; later delta types add
        // their entries to it. Add cannot meet a duplicate key here, because the early return
        // above already handles a present key.
        if (!colorCoordinateDataTupleByCondition.ContainsKey(conditionOid)) {
            colorCoordinateDataTupleByCondition[conditionOid] = new ColorCoordinateDataTuple();
        }

        colorCoordinateDataTupleByCondition[conditionOid].ColorCoordinatesCache
            .Add(cieLabChartDeltaType, colorCoordinates);
        colorCoordinateDataTupleByCondition[conditionOid].StandardCoordinatesCache
            .Add(cieLabChartDeltaType, standardCoordinates);
        colorCoordinateDataTupleByCondition[conditionOid].AllStdIlluminantsCache.Add(cieLabChartDeltaType,
            illuminants);
        colorCoordinateDataTupleByCondition[conditionOid].FirstIlluminantCache.Add(cieLabChartDeltaType,
            firstIlluminant);
    }

    #endregion

    #region Trend

    /// <summary>
    /// Cached per condition Oid and attribute Oid.
    /// </summary>
    [DoNotSerializeToUi]
    public NumericTrendChartData TrendChartData(Guid conditionOid, Guid attributeOid) {
        EnsureTrendChartDataPrepared(conditionOid, attributeOid);

        return trendChartDataByCondition[conditionOid][attributeOid];
    }

    private void EnsureTrendChartDataPrepared(Guid conditionOid, Guid attributeOid) {
        if (trendChartDataByCondition == null) {
            trendChartDataByCondition = new Dictionary<Guid, Dictionary<Guid, NumericTrendChartData>>();
        }

        bool containsKey = trendChartDataByCondition.ContainsKey(conditionOid);
        if (containsKey && trendChartDataByCondition[conditionOid].ContainsKey(attributeOid)) {
            return;
        }

        // Without a target, no entry is created.
        if (targetMeasurement == null) {
            Logger.Debug("No target selected - no need to calculate trend.");
            return;
        }

        var condition = FindCorrespondingCondition(conditionOid);

        if (!containsKey) {
            trendChartDataByCondition.Add(conditionOid, new Dictionary<Guid, NumericTrendChartData>());
        }

        // The service gets the resolved condition's Oid, while the cache key stays the requested
        // Oid. The attribute Oid is turned into an AttributeType first.
        trendChartDataByCondition[conditionOid][attributeOid] = colorQualityService.CreateTrendCurvesNumeric(
            ColorQuality, condition.Oid, targetMeasurement.Id, AttributeType.GetAttributeType(attributeOid));
    }

    /// <summary>
    /// Creates the limits cache lazily after TriggerUpdate has nulled it.
    /// </summary>
    private void EnsureCieLabChartLimitsTupleByConditionExists() {
        if (cieLabChartLimitsTupleByCondition != null) {
            return;
        }

        cieLabChartLimitsTupleByCondition = new Dictionary<Guid, CieLabChartLimitsTuple>();
    }

    /// <summary>
    /// Guarantees a tuple for the condition, so callers can index it directly.
    /// </summary>
    private void EnsureCieLabChartLimitsTupleByConditionExistsForCondition(Guid conditionOid) {
        EnsureCieLabChartLimitsTupleByConditionExists();

        if (!cieLabChartLimitsTupleByCondition.ContainsKey(conditionOid)) {
            cieLabChartLimitsTupleByCondition[conditionOid] = new CieLabChartLimitsTuple();
        }
    }

    /// <summary>
    /// Returns the a*b* limit hulls. A missing delta type, target, condition, limit template or
    /// attribute settings gives an uncached empty list. Otherwise the result from the limit hull
    /// service is cached per condition and delta type, using the template data's limit preference.
    /// </summary>
    public List<double[][]> LimitHullsAb(CieLabChartDeltaType cieLabChartDeltaType, Guid conditionOid) {
        JobLimitTemplate limitTemplate = ColorQuality?.Settings?.LimitTemplate;
        JobAttributeSettings jobAttributeSettings = ColorQuality?.Settings?.JobAttributeSettings;
        var condition = FindCorrespondingCondition(conditionOid);

        if (cieLabChartDeltaType == null || TargetMeasurement == null || condition == null ||
            limitTemplate == null || jobAttributeSettings == null) {
            return new List<double[][]>();
        }

        EnsureCieLabChartLimitsTupleByConditionExistsForCondition(conditionOid);

        if (cieLabChartLimitsTupleByCondition[conditionOid].LimitHullsAbCache.TryGetValue(cieLabChartDeltaType,
            out var hullsAbCache)) {
            return hullsAbCache;
        }

        hullsAbCache = limitHullService.GetLimitHullsAb(ColorQuality.Settings.TemplateData.GetLimitPreference(),
            cieLabChartDeltaType.TypeEnum, targetMeasurement, jobAttributeSettings, condition, limitTemplate);

        cieLabChartLimitsTupleByCondition[conditionOid].LimitHullsAbCache.Add(cieLabChartDeltaType, hullsAbCache);
        return hullsAbCache;
    }

    /// <summary>
    /// Same pattern as LimitHullsAb, but for the lightness limits from GetLimitHullsL, with its own
    /// cache.
    /// </summary>
    public List<double[]> LimitL(CieLabChartDeltaType cieLabChartDeltaType, Guid conditionOid) {
        JobLimitTemplate limitTemplate = ColorQuality?.Settings?.LimitTemplate;
        JobAttributeSettings jobAttributeSettings = ColorQuality?.Settings?.JobAttributeSettings;
        var condition = FindCorrespondingCondition(conditionOid);

        if (cieLabChartDeltaType == null || targetMeasurement == null || condition == null ||
            limitTemplate == null || jobAttributeSettings == null) {
            return new List<double[]>();
        }

        EnsureCieLabChartLimitsTupleByConditionExistsForCondition(conditionOid);

        if (cieLabChartLimitsTupleByCondition[conditionOid].LimitLCache.TryGetValue(cieLabChartDeltaType,
            out var limitL)) {
            return limitL;
        }

        limitL = limitHullService.GetLimitHullsL(ColorQuality.Settings.TemplateData.GetLimitPreference(),
            cieLabChartDeltaType.TypeEnum, targetMeasurement, jobAttributeSettings, condition, limitTemplate);

        cieLabChartLimitsTupleByCondition[conditionOid].LimitLCache.Add(cieLabChartDeltaType, limitL);
        return limitL;
    }

    /// <summary>
    /// Same pattern for the full Lab hulls from GetLimitHullsLab, with a third cache in the same
    /// tuple.
    /// </summary>
    public List<double[]> LimitHulls(CieLabChartDeltaType cieLabChartDeltaType, Guid conditionOid) {
        JobLimitTemplate limitTemplate = ColorQuality?.Settings?.LimitTemplate;
        JobAttributeSettings jobAttributeSettings = ColorQuality?.Settings?.JobAttributeSettings;
        var condition = FindCorrespondingCondition(conditionOid);
        if (cieLabChartDeltaType == null || targetMeasurement == null || condition == null ||
            limitTemplate == null || jobAttributeSettings == null) {
            return new List<double[]>();
        }

        EnsureCieLabChartLimitsTupleByConditionExistsForCondition(conditionOid);

        if (cieLabChartLimitsTupleByCondition[conditionOid].LimitHullsCache.TryGetValue(cieLabChartDeltaType,
            out var hullsCache)) {
            return hullsCache;
        }

        hullsCache = limitHullService.GetLimitHullsLab(ColorQuality.Settings.TemplateData.GetLimitPreference(),
            cieLabChartDeltaType.TypeEnum, targetMeasurement, jobAttributeSettings, condition, limitTemplate);

        cieLabChartLimitsTupleByCondition[conditionOid].LimitHullsCache.Add(cieLabChartDeltaType, hullsCache);
        return hullsCache;
    }

    /// <summary>
    /// Keeps, in input order, the delta types whose EnoughLimits accepts the attribute type Oids of
    /// the target and job limits for the resolved condition. The result is not cached.
    /// </summary>
    public List<CieLabChartDeltaType> RestrictCieLabChartDeltaTypes(
        IEnumerable<CieLabChartDeltaType> allCieLabChartDeltaTypes, Guid conditionOid) {
        var condition = FindCorrespondingCondition(conditionOid);
        if (condition == null) {
            return new List<CieLabChartDeltaType>();
        }

        var restrictedCieLabChartDeltaTypes = new List<CieLabChartDeltaType>();
        var jobLimits = colorQualityService.GetTargetAndJobLimits(
            ColorQuality.Settings.TemplateData.GetLimitPreference(),
            condition, TargetMeasurement);
        foreach (var deltaType in allCieLabChartDeltaTypes) {
            // The projection of limit Oids is re-enumerated for each delta type.
            if (deltaType.EnoughLimits(jobLimits.Select(i => i.AttributeTypeOid))) {
                restrictedCieLabChartDeltaTypes.Add(deltaType);
            }
        }

        return restrictedCieLabChartDeltaTypes;
    }

    #endregion

    public event SelectedJobSequenceChangedEventHandler SelectedSequenceChanged;

    /// <summary>
    /// Returns an empty list when the job, the target or the condition list is missing. CMYK job
    /// types use the service variant that also covers tone values; all other types use the plain
    /// target variant.
    /// </summary>
    private IReadOnlyCollection<IEntityWithAttributeContext> CollectEntitiesWithAttributeContexts(
        IReadOnlyList<JobCondition> conditions) {
        if (ColorQuality == null || TargetMeasurement == null || conditions == null) {
            return new List<IEntityWithAttributeContext>();
        }

        if (!JobType.IsCmyk()) {
            return colorQualityService.CreateEntitiesWithAttributeContextForGivenTarget(
                conditions, ColorQuality, targetMeasurement);
        }

        return colorQualityService.CreateEntitiesWithAttributeContextForGivenTargetAndToneValues(
            conditions, ColorQuality, targetMeasurement);
    }

    /// <summary>
    /// Takes the lock itself, so it is also correct when called outside
    /// GetMeasurementsTargetTuples.
    /// </summary>
    private void EnsureMeasurementsTargetTupleByConditionExists() {
        lock (conditionUpdateLock) {
            if (measurementsTargetTuplesByCondition == null) {
                measurementsTargetTuplesByCondition = new Dictionary<Guid, MeasurementsTargetTuple>();
            }
        }
    }

    /// <summary>
    /// The whole lookup-or-create runs under the lock, so concurrent callers for the same condition
    /// get one shared tuple. Entries are keyed by the condition's ConditionOid. A missing target or
    /// condition gives a new empty tuple that is not cached.
    /// </summary>
    public MeasurementsTargetTuple GetMeasurementsTargetTuples(JobCondition condition) {
        lock (conditionUpdateLock) {
            if (ColorQuality?.Target == null || condition == null) {
                return new MeasurementsTargetTuple(new List<IEntityWithAttributeContext>(),
                    new List<AttributeContext>());
            }

            EnsureMeasurementsTargetTupleByConditionExists();

            if (measurementsTargetTuplesByCondition.TryGetValue(condition.ConditionOid, out var measurementsTuple)) {
                return measurementsTuple;
            }

            // The attribute context argument is null when there is no target or no evaluation for
            // the condition.
            var measurementsTargetTuple = new MeasurementsTargetTuple(
                CollectEntitiesWithAttributeContexts(new List<JobCondition> { condition }),
                TargetMeasurement?.GetOrCreateEvaluation(condition)
                    ?.AttributeContext);

            measurementsTargetTuplesByCondition.Add(condition.ConditionOid, measurementsTargetTuple);
            return measurementsTargetTuple;
        }
    }

    /// <summary>
    /// Not cached. Conditions are ordered by Sequence, and one attribute context is added per
    /// condition, which is null where there is no target. The index of a context therefore matches
    /// the condition's position in that order.
    /// </summary>
    public MeasurementsTargetTuple GetMeasurementsTargetTuplesForAllConditions() {
        IList<AttributeContext> attributeContexts = new List<AttributeContext>();
        var jobConditions = JobConditions.OrderBy(c => c.Sequence).ToList();
        foreach (var jobCondition in jobConditions) {
            attributeContexts.Add(TargetMeasurement?.GetOrCreateEvaluation(jobCondition)?.AttributeContext);
        }

        return new MeasurementsTargetTuple(
            CollectEntitiesWithAttributeContexts(jobConditions.ToList()),
            attributeContexts);
    }

    public INameable GetElement(Guid oid) {
        return colorQualityService.GetElement(ColorQuality, oid);
    }

    /// <summary>
    /// Ordered by Sequence; an empty list when the job has no condition list.
    /// </summary>
    [DoNotSerializeToUi]
    public IList<IEvaluationConditionWithConditionOidAndName> ConditionNameAndOidList
        => JobConditions?.OrderBy(c => c.Sequence).ToList<IEvaluationConditionWithConditionOidAndName>()
           ?? new List<IEvaluationConditionWithConditionOidAndName>();

    /// <summary>
    /// Guid.Empty stands for the case without a default condition.
    /// </summary>
    [DoNotSerializeToUi]
    public Guid DefaultConditionOid => DefaultCondition?.Oid ?? Guid.Empty;

    [DoNotSerializeToUi]
    public bool ConditionSelectionEnabled {
        get { return conditionSelectionEnabled; }
        // The early return means SetValue runs only on an actual change.
        private set {
            if (conditionSelectionEnabled == value) {
                return;
            }

            SetValue(ref conditionSelectionEnabled, value);
        }
    }

    [DoNotSerializeToUi]
    public bool LimitSelectionEnabled {
        get { return limitSelectionEnabled; }
        private set {
            if (limitSelectionEnabled == value) {
                return;
            }

            SetValue(ref limitSelectionEnabled, value);
        }
    }

    /// <summary>
    /// JobType.Undefined when no job is bound.
    /// </summary>
    public JobType JobType => ColorQuality?.JobType ?? JobType.Undefined;

    /// <summary>
    /// Cached until TriggerUpdate clears it. Task.Run moves the async lookup to the thread pool,
    /// and .Result blocks the caller until it finishes; a failure surfaces as an
    /// AggregateException. The lookup covers job, target and sample property types.
    /// </summary>
    [DoNotSerializeToUi] public SmallCustomPropertyTypeContainer CustomPropertyTypeContainer {
        get {
            if (customPropertyTypeContainer != null) return customPropertyTypeContainer;

            var customProperties = Task.Run(() =>
                    propertyTypeService.GetPropertyTypesWithReadPermissionAsync(
                        new[] {
                            CustomPropertiesType.ColorQualityJob, CustomPropertiesType.ColorQualityTarget,
                            CustomPropertiesType.ColorQualitySample
                        }, CancellationToken.None))
                .Result;
            return customPropertyTypeContainer =
                colorQualityService.CreateCustomPropertyContainerForColorQuality(customProperties);
        }
    }

    /// <summary>
    /// 0 when the job or its settings are missing.
    /// </summary>
    public int PassedIndex => ColorQuality?.Settings?.PassedIndex ?? 0;

    public bool IsTemplate => ColorQuality?.IsTemplate ?? false;

    /// <summary>
    /// When absent, a new default instance is returned on every call and is not stored.
    /// </summary>
    public JobVisibilitySettings VisibilitySettings {
        get {
            if (ColorQuality?.Settings?.TemplateData?.JobVisibilitySettings is { } settings) {
                return settings;
            } else {
                return new JobVisibilitySettings();
            }
        }
    }

    /// <summary>
    /// Only the condition's specular type affects the result.
    /// </summary>
    public SpectralDataTuple GetSpectralDataTupleForCondition(JobCondition condition) {
        return PrepareSpectralDataTuple(condition.SpecularType.Enum);
    }

    public SpectralDataTuple GetSpectralDataTupleForDefaultCondition() {
        return GetSpectralDataTupleForCondition(DefaultCondition);
    }

    /// <summary>
    /// Returns null without a target. It gathers the target's measurement from each non-deleted
    /// sequence, computes a common wavelength grid, and lays the target and each gathered
    /// measurement onto it. The tuple always carries the default condition's ConditionOid,
    /// whichever condition was requested.
    /// </summary>
    private SpectralDataTuple PrepareSpectralDataTuple(SpecularTypeEnum specType) {
        if (targetMeasurement == null) {
            Logger.Debug("No target selected - no need to prepare spectral data.");
            return null;
        }

        // Sequences that do not contain the target Id give null and are filtered out.
        var allMeasurements = ColorQuality.JobSequences
            .Where(js => js.Classification != JobSequenceClassification.Deleted).ToArray()
            .Select(js => js.GetById(targetMeasurement.Id))
            .Where(jm => jm != null)
            .ToList();
        var firstJobMeasurementFormat = targetMeasurement
            .GetDataAs<AbstractJobMeasurementData>()
            .GetFactsSpectrumFormat();
        // The grid starts from the target's own format. For example, a target at 400–700 nm step
        // 10 and another measurement at 380–730 step 5 give a grid of 380–730 step 5.
        var (dictStep, dictStart, dictEnd) = GetDictBoundaries(allMeasurements, firstJobMeasurementFormat.Step,
            firstJobMeasurementFormat.FirstValue, firstJobMeasurementFormat.LastValue);
        var target = CreateSpectralData(targetMeasurement, specType, dictStep, dictStart, dictEnd);

        var increasingList = allMeasurements
            .Select(jm => CreateSpectralData(jm, specType, dictStep, dictStart, dictEnd)).ToList();

        return new SpectralDataTuple(target, increasingList, DefaultCondition.ConditionOid);
    }

    /// <summary>
    /// Keeps the smallest step, the lowest first value and the highest last value over all
    /// measurements, starting from the target's values.
    /// </summary>
    private (int dictStep, int dictStart, int dictEnd) GetDictBoundaries(
        IEnumerable<JobMeasurement> allMeasurements,
        int targetStep, int targetStart, int targetEnd) {
        var dictStep = targetStep;
        var dictStart = targetStart;
        var dictEnd = targetEnd;
        foreach (var jm in allMeasurements) {
            var spectrumFormat = jm.GetDataAs<AbstractJobMeasurementData>().GetFactsSpectrumFormat();
            if (spectrumFormat.Step < dictStep) {
                dictStep = spectrumFormat.Step;
            }

            if (spectrumFormat.FirstValue < dictStart) {
                dictStart = spectrumFormat.FirstValue;
            }

            if (spectrumFormat.LastValue > dictEnd) {
                dictEnd = spectrumFormat.LastValue;
            }
        }

        return (dictStep, dictStart, dictEnd);
    }

    /// <summary>
    /// The measurement's own step, start and end are passed along with the grid-aligned dictionary,
    /// so consumers can tell real samples from padding.
    /// </summary>
    private SpectralData CreateSpectralData(JobMeasurement jobMeasurement, SpecularTypeEnum specType,
        int dictStep, int dictStart, int dictEnd) {
        var jobMeasurementData = jobMeasurement.GetDataAs<AbstractJobMeasurementData>();
        var geometryTypeEnum = jobMeasurementData.SpecularGeometryType;
        var spectrumFormat = jobMeasurementData.GetFactsSpectrumFormat();
        // Specular included gives the SCI spectrum and an unspecified (wildcard) specular type the
        // default over-white spectrum; any other type falls back to the SCE spectrum.
        var spectralValues = specType switch {
            SpecularTypeEnum.SpIn => jobMeasurementData.GetSciSpectrum(),
            SpecularTypeEnum.Na => jobMeasurementData.GetDefaultOverwhiteSpectrum(),
            _ => jobMeasurementData.GetSceSpectrum()
        };
        var spectralStep = spectrumFormat.Step;
        var spectralStart = spectrumFormat.FirstValue;
        var spectralEnd = spectrumFormat.LastValue;
        return new SpectralData(jobMeasurement.Name,
            geometryTypeEnum.GeometryTypeDatabaseValue,
            GetSpectralDataDict(dictStep, dictStart, dictEnd, spectralStep, spectralStart, spectralEnd,
                spectralValues), spectralStep, spectralStart, spectralEnd, jobMeasurement.Oid);
    }

    /// <summary>
    /// Grid points without a value keep -1. Value i is written at specStart + i * specStep; for
    /// example, start 400, step 20 and two values fill keys 400 and 420. A key that is not on the
    /// grid is added by the indexer rather than rejected.
    /// </summary>
    private Dictionary<int, double> GetSpectralDataDict(
        int dictStep, int dictStart, int dictEnd,
        int specStep, int specStart, int specEnd,
        double[] spectralValues) {
        var spectralDataDict = GenerateDictionary(dictStep, dictStart, dictEnd);
        for (var i = 0; i < spectralValues.Length; ++i) {
            spectralDataDict[specStart + i * specStep] = spectralValues[i];
        }

        return spectralDataDict;
    }

    /// <summary>
    /// dictEnd is included when it lies on the step; for example, 400 to 700 with step 10 yields 31
    /// keys, each preset to -1.
    /// </summary>
    private Dictionary<int, double> GenerateDictionary(int dictStep, int dictStart, int dictEnd) {
        var spectralDataDict = new Dictionary<int, double>();
        for (int i = dictStart; i <= dictEnd; i += dictStep) {
            spectralDataDict.Add(i, -1d);
        }

        return spectralDataDict;
    }
}
