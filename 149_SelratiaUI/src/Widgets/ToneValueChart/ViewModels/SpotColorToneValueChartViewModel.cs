/*
 * Builds the line and tolerance curves for a spot color tone value chart from a data source keyed
 * by Guid, and exposes them with layout and selection state for binding. Initialize subscribes to
 * the context's selection event, the data source's sequence event and two data source property
 * changes, then does a first load; Dispose removes the same subscriptions. Every refresh goes
 * through UpdateCharFromDataSource and then SetPatchesChart, which picks or merges one chart
 * result and rebuilds Curves, ToleranceCurves and the available tolerance types. Selected links
 * the two ends: setting it reloads the chart and writes the value back to the context. Failed
 * loads set InvalidData instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObriLin.Core.Serialization;
using Selratia.Domain.Constants;
using Selratia.Domain.DataContext;
using Selratia.Domain.DataContext.DataSource.Interface;
using Selratia.Domain.DbEntities.ColorQualityAggregate.WidgetSettings;
using Selratia.Domain.Events;
using Selratia.Domain.Interfaces.Ui.Widgets;
using Selratia.Domain.Interfaces.Ui.Widgets.Settings;
using Selratia.Domain.Notification;
using Selratia.Domain.Tuples;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Widgets.Common;
using Selratia.Ui.Widgets.Common.ViewModels;
using Selratia.Ui.Widgets.ToneValueChart.Models;

namespace Selratia.Ui.Widgets.ToneValueChart.ViewModels;

public class SpotColorToneValueChartViewModel : DataContextWidgetViewModel<Guid, IHasSpotColorToneValueChartOidListAndDefaultConditionOid>, IUiWidgetSettings, ISpotColorToneValueWidget
{
    private readonly IColibriLogger logger;
    /// <summary>
    /// Created in Initialize and disposed and nulled in Dispose, so it is null before Initialize
    /// and after Dispose.
    /// </summary>
    private PropertyChangedHandlerManager? propertyChangedHandlerManager;

    /// <summary>
    /// Reassigned from the chart settings on each CreateCurvesFromData and GetTolerances call, so
    /// it follows the tolerance type selected at that moment.
    /// </summary>
    private IToneValueChartToleranceTypeStrategy? toleranceTypeStrategy;
    private List<ToneValueCurve>? curves;
    private List<ToneValueCurve>? toleranceCurves;
    private SpotColorToneValueChartSettings? chartSettings;
    private int transitionDuration;
    private int legendWidth;
    private bool legend;
    private double minimalAspectRatio;
    private double maximalAspectRatio;
    private double minimalWidth;
    private int selectedCurve;
    private int selectedSample;
    /// <summary>
    /// Guid.Empty, when several chart results exist, makes SetPatchesChart merge all of them into
    /// one view.
    /// </summary>
    private Guid selected;
    private bool invalidData;
    private string? message;

    public readonly ICollection<ToneValueChartLineStyle> AllLineStyles = ToneValueChartLineStyle.AllStyles();
    /// <summary>
    /// Replaced on each successful SetPatchesChart; because it is a plain field, the assignment
    /// raises no property change notification.
    /// </summary>
    public ICollection<ToneValueChartToleranceType> AllAvailableToleranceTypes = new List<ToneValueChartToleranceType>();
    public string XLabel => LiteralsResx.SpotColor;

    /// <summary>
    /// The settings go straight into the field, so no change notification is raised; Initialize may
    /// replace them.
    /// </summary>
    public SpotColorToneValueChartViewModel(IColibriLogger logger, SpotColorToneValueChartSettings settings)
    {
        this.logger = logger;
        WatchPropertyChanges = true;
        MaximalAspectRatio = 2.5;
        MinimalAspectRatio = 1;
        MinimalWidth = 300;
        LegendWidth = 120;
        TransitionDuration = 250;
        SelectedCurve = -1;
        SelectedSample = -1;
        chartSettings = settings;
    }

    public override void Dispose()
    {
        DisposePropertyChangedHandlerManager();
    }

    /// <summary>
    /// Undoes what Initialize attaches. The null checks let it run before Initialize, and nulling
    /// the manager makes a second call skip it.
    /// </summary>
    private void DisposePropertyChangedHandlerManager()
    {
        if (Context != null)
        {
            Context.SelectionChanged -= SelectionChanged;
        }

        if (DataSource != null)
        {
            DataSource.SelectedSequenceChanged -= SelectedSequenceChanged;
        }

        propertyChangedHandlerManager?.Dispose();
        propertyChangedHandlerManager = null;
    }

    /// <summary>
    /// Settings are applied before the first load because curve building reads the tolerance type
    /// from them. The final load dereferences DataSource even though the subscription above checks
    /// it for null, so DataSource must be set by then.
    /// </summary>
    public override void Initialize(IWidgetSettingsModel widgetSettings)
    {
        if (widgetSettings is SpotColorToneValueChartSettings settings)
        {
            ChartSettings = settings;
        }

        if (Context != null)
        {
            Context.SelectionChanged += SelectionChanged;
        }

        if (DataSource != null)
        {
            DataSource.SelectedSequenceChanged += SelectedSequenceChanged;
        }

        InitializePropertyChangedHandlerManager();
        UpdateCharFromDataSource(DataSource!.DefaultConditionOid);
    }

    /// <summary>
    /// When ConditionSelectionEnabled changes, the computed DisplayConditionSelectionViewModel is
    /// announced again. When SpotColorToneValueChartData changes, the chart reloads.
    /// </summary>
    private void InitializePropertyChangedHandlerManager()
    {
        propertyChangedHandlerManager = new PropertyChangedHandlerManager();
        propertyChangedHandlerManager.AddPropertyChangedHandler(DataSource, nameof(DataSource.ConditionSelectionEnabled), ConditionSelectionEnabledChanged);
        propertyChangedHandlerManager.AddPropertyChangedHandler(DataSource, nameof(DataSource.SpotColorToneValueChartData), UpdateCharFromDataSourceAction);
    }

    private void ConditionSelectionEnabledChanged()
    {
        OnPropertyChanged(nameof(DisplayConditionSelectionViewModel));
    }

    /// <summary>
    /// The event arguments are ignored: any sequence change reloads the chart for the default
    /// condition.
    /// </summary>
    private void SelectedSequenceChanged(SelectedJobSequenceChangedEventArgs eventArgs)
    {
        UpdateCharFromDataSource(DataSource!.DefaultConditionOid);
    }

    private void UpdateCharFromDataSourceAction()
    {
        UpdateCharFromDataSource(DataSource!.DefaultConditionOid);
    }

    /// <summary>
    /// The same conditionOid reaches GetTolerances, so measurement and tolerance curves come from
    /// one condition.
    /// </summary>
    private void UpdateCharFromDataSource(Guid conditionOid)
    {
        var curves = DataSource!.SpotColorToneValueChartData(conditionOid);
        SetPatchesChart(curves, conditionOid);
    }

    /// <summary>
    /// A type is offered when any point of any curve has a usable limit on either side, Sctv first
    /// and DeltaSctv second. As a side effect, the first offered type becomes the selected one in
    /// the settings. For example, if only delta limits are nonzero, the list is [DeltaSctv] and the
    /// setting switches to DeltaSctv. An empty list leaves the setting unchanged.
    /// </summary>
    private ICollection<ToneValueChartToleranceType> GetAvailableChartToleranceTypes(ICollection<SpotColorToneValueChartDataCurve> sctvDataCurves)
    {
        var availableToleranceTypes = new List<ToneValueChartToleranceType>();
        if (sctvDataCurves.Any(d => d.DataPoints.Any(dp => cmm(dp.SctvUpperLimit) || cmm(dp.SctvLowerLimit))))
        {
            availableToleranceTypes.Add(ToneValueChartToleranceType.Sctv);
        }

        if (sctvDataCurves.Any(d => d.DataPoints.Any(dp => cmm(dp.DeltaSctvUpperLimit) || cmm(dp.DeltaSctvLowerLimit))))
        {
            availableToleranceTypes.Add(ToneValueChartToleranceType.DeltaSctv);
        }

        if (availableToleranceTypes.Count > 0)
        {
            chartSettings!.SelectedToneValueChartToleranceTypeEnum = availableToleranceTypes.First().ToleranceType;
        }

        return availableToleranceTypes;
    }

    /// <summary>
    /// True for any value that is neither zero nor NaN. For example, 0 and NaN give false, while -3
    /// and infinity give true.
    /// </summary>
    internal static bool cmm(double value) => value != 0 && !double.IsNaN(value);

    private void SetPatchesChart(Dictionary<Guid, SpotColorToneValueChartData> chartResults, Guid conditionOid)
    {
        try
        {
            // Message keeps its previous value here, and the existing curves stay in place.
            if (chartResults == null || !chartResults.Any())
            {
                InvalidData = true;
                logger.DebugFormat("Could not retrieve dot gain from patches chart: '{0}'", Message);
                return;
            }

            SpotColorToneValueChartData? chartResult;
            IReadOnlyCollection<SpotColorToneValueChartDataCurve>? patchesChartDataCurves;
            // With nothing selected and several results, all curves are concatenated under the
            // first key with the first result's Info, so the count drops to 1. For example,
            // results with 2, 1 and 2 curves become one result with 5 curves.
            if (Guid.Empty == Selected && chartResults.Count > 1)
            {
                var patchesChartDataCurvesRo = new List<SpotColorToneValueChartDataCurve>(chartResults.Values.SelectMany(s => s.DataCurves)).AsReadOnly();
                var newResults = new Dictionary<Guid, SpotColorToneValueChartData>();
                newResults.Add(chartResults.First().Key, new SpotColorToneValueChartData(chartResults.First().Value.Info, patchesChartDataCurvesRo));
                chartResults = newResults;
            }

            // A single result is used whatever Selected holds, even a non-empty Guid that is not
            // its key.
            if (chartResults.Count == 1)
            {
                chartResult = chartResults.Last().Value;
            }
            else
            {
                // With several results and a non-empty selection, the selection must match a key
                // exactly.
                if (chartResults.TryGetValue(Selected, out var result))
                {
                    chartResult = result;
                }
                else
                {
                    InvalidData = true;
                    logger.DebugFormat("chartResults does not contain Selected key ({0})", Selected);
                    return;
                }
            }

            // Set before the emptiness check so the debug message below shows this result's Info.
            Message = chartResult?.Info;
            patchesChartDataCurves = chartResult?.DataCurves;
            if (patchesChartDataCurves == null || patchesChartDataCurves.Count == 0)
            {
                InvalidData = true;
                logger.DebugFormat("Could not retrieve dot gain from patches chart: '{0}'", Message);
                return;
            }

            InvalidData = false;

            // Tolerance curves are built with the tolerance type selected before this call.
            // GetAvailableChartToleranceTypes may then change that selection, which takes effect
            // on the next refresh.
            Curves = CreateCurvesFromData(patchesChartDataCurves.ToList());
            // Queries the data source again and covers every result for the condition, not only
            // the chosen one.
            ToleranceCurves = GetTolerances(conditionOid);
            AllAvailableToleranceTypes = GetAvailableChartToleranceTypes(patchesChartDataCurves.ToList());

        }
        catch (Exception e)
        {
            InvalidData = true;
            logger.ErrorFormat("Error in SetPatchesChart: {0}.", e);
            Message = LiteralsResx.ERROR;
        }
    }

    /// <summary>
    /// Output is one nominal reference line followed by one measurement curve per input, in input
    /// order; capacity is count + 1 for that reason.
    /// </summary>
    private List<ToneValueCurve> CreateCurvesFromData(IList<SpotColorToneValueChartDataCurve> sctvChartDataCurves)
    {
        var valueCurves = new List<ToneValueCurve>(sctvChartDataCurves.Count + 1);

        // Each point is [x, y, dot gain]. The reference is the diagonal from 0 to 100 with zero
        // gain.
        var dataPoints = new double[][]
        {
            new[] { 0.0, 0.0, 0.0 },
            new[] { 100.0, 100.0, 0.0 },
        };

        // The reference takes index equal to the input count, so it does not clash with
        // measurement indices 0 to count-1.
        var refCurve = new ToneValueCurve("Ref", "", sctvChartDataCurves.Count, ToneValueCurve.CurveType.Nominal, SelratiaColor.ToHtml(SelratiaColor.Black), dataPoints);
        valueCurves.Add(refCurve);

        toleranceTypeStrategy = chartSettings!.SelectedToneValueChartToleranceType.ToneValueChartToleranceTypeStrategy;

        for (int i = 0; i < sctvChartDataCurves.Count; i++)
        {
            var orderedDataPoints = FilterAndOrder(sctvChartDataCurves[i].DataPoints);
            var dataCurve = new double[orderedDataPoints.Count][];

            for (int j = 0; j < dataCurve.Length; j++)
            {
                // x is the breakdown level, y is Sctv and the third value is their difference. For
                // example, breakdown 40 and Sctv 52 give [40, 52, 12].
                double breakDown = orderedDataPoints[j].BreakdownLevelPercent;
                double dotGain = orderedDataPoints[j].Sctv - breakDown;
                // Dot gain is computed before breakdown is replaced, so a NaN in either input
                // zeroes the gain. For example, breakdown NaN and Sctv 50 give [0, 50, 0]. A NaN
                // Sctv still stays in y.
                if (double.IsNaN(dotGain))
                {
                    logger.Debug("DotGain data NaN!");
                    dotGain = 0;
                }
                if (double.IsNaN(breakDown))
                {
                    logger.Debug("Breakdown data NaN!");
                    breakDown = 0;
                }
                dataCurve[j] = new[] { breakDown, orderedDataPoints[j].Sctv, dotGain };
            }
            var curve = new ToneValueCurve(sctvChartDataCurves[i].Name, XLabel, i, ToneValueCurve.CurveType.Measurement, sctvChartDataCurves[i].HtmlColor, dataCurve);
            valueCurves.Add(curve);
        }

        return valueCurves;
    }

    /// <summary>
    /// Returns null when there is no data source or no data. Otherwise it returns a min and a max
    /// curve for each data curve of every result, with consecutive indices from a shared counter.
    /// </summary>
    public List<ToneValueCurve>? GetTolerances(Guid conditionOid)
    {
        if (DataSource?.SpotColorToneValueChartData(conditionOid) == null)
        {
            logger.Debug("No data curves - no tolerances.");
            return null;
        }

        toleranceTypeStrategy = chartSettings!.SelectedToneValueChartToleranceType.ToneValueChartToleranceTypeStrategy;

        int i = 0;
        var valueCurves = new List<ToneValueCurve>();

        foreach (var data in DataSource.SpotColorToneValueChartData(conditionOid))
        {
            foreach (var dataCurve in data.Value.DataCurves)
            {
                var upperCurveDataPoints = new List<double[]>();
                var lowerCurveDataPoints = new List<double[]>();
                var orderedDataPoints = FilterAndOrder(dataCurve.DataPoints);

                // A curve with no points still adds two empty limit curves below.
                if (orderedDataPoints.Any())
                {
                    foreach (var dataPoint in orderedDataPoints)
                    {
                        // Points the current strategy rejects are left out of both limit curves.
                        if (toleranceTypeStrategy.HasInvalidData(dataPoint)) continue;

                        upperCurveDataPoints.Add(toleranceTypeStrategy.GetUpperChartData(dataPoint));
                        lowerCurveDataPoints.Add(toleranceTypeStrategy.GetLowerChartData(dataPoint));
                    }

                    // Pads each limit curve so it spans x = 0 to 100 by exact comparison. For
                    // example, points at x 20 and 50 become 0, 20, 50, 100, with the added ends at
                    // y 0.
                    if (!lowerCurveDataPoints.Any(d => d[0].Equals(0)))
                    {
                        lowerCurveDataPoints.Insert(0, new[] { 0.0, 0.0, 0.0 });
                    }
                    if (!upperCurveDataPoints.Any(d => d[0].Equals(0)))
                    {
                        upperCurveDataPoints.Insert(0, new[] { 0.0, 0.0, 0.0 });
                    }
                    if (!lowerCurveDataPoints.Any(d => d[0].Equals(100))) lowerCurveDataPoints.Add(new[] { 100.0, 0.0, 0.0 });
                    if (!upperCurveDataPoints.Any(d => d[0].Equals(100))) upperCurveDataPoints.Add(new[] { 100.0, 0.0, 0.0 });

                }

                var toleranceLegend = LiteralsResx.SpotColorToneValueLabel;
                // The min limit takes the even index and the max limit the next odd one; both
                // share the same legend name.
                valueCurves.Add(new ToneValueCurve($"{dataCurve.Name}{toleranceLegend}", XLabel, i++,
                    ToneValueCurve.CurveType.MinLimit, dataCurve.HtmlColor, lowerCurveDataPoints.ToArray()));
                valueCurves.Add(new ToneValueCurve($"{dataCurve.Name}{toleranceLegend}", XLabel, i++,
                    ToneValueCurve.CurveType.MaxLimit, dataCurve.HtmlColor, upperCurveDataPoints.ToArray()));
            }
        }

        // The count logged is twice the number of data curves.
        logger.DebugFormat("Created '{0}' TVI tolerances curves.", i);
        return valueCurves;
    }

    /// <summary>
    /// Sorts ascending by breakdown level into a new list; no points are removed.
    /// </summary>
    private List<SctvChartDataPoint> FilterAndOrder(IReadOnlyCollection<SctvChartDataPoint> sctvChartDataPoints)
    {
        return sctvChartDataPoints.OrderBy(p => p.BreakdownLevelPercent).ToList();
    }

    /// <summary>
    /// False while no data source is attached.
    /// </summary>
    public bool DisplayConditionSelectionViewModel => DataSource?.ConditionSelectionEnabled ?? false;

    public List<ToneValueCurve>? Curves
    {
        get => curves;
        private set => SetValue(ref curves, value);
    }

    public List<ToneValueCurve>? ToleranceCurves
    {
        get => toleranceCurves;
        private set => SetValue(ref toleranceCurves, value);
    }

    public SpotColorToneValueChartSettings? ChartSettings
    {
        get => chartSettings;
        private set => SetValue(ref chartSettings, value);
    }

    /// <summary>
    /// Returns the same settings instance, including the tolerance type chosen by
    /// GetAvailableChartToleranceTypes.
    /// </summary>
    public override IWidgetSettingsModel? GetSettings()
    {
        return chartSettings;
    }

    public override string Title => LiteralsResx.SpotColorToneValue;

    public int TransitionDuration
    {
        get => transitionDuration;
        set => SetValue(ref transitionDuration, value);
    }

    public int LegendWidth
    {
        get => legendWidth;
        set => SetValue(ref legendWidth, value);
    }

    public bool Legend
    {
        get => legend;
        set => SetValue(ref legend, value);
    }

    public double MinimalAspectRatio
    {
        get => minimalAspectRatio;
        set => SetValue(ref minimalAspectRatio, value);
    }

    public double MaximalAspectRatio
    {
        get => maximalAspectRatio;
        set => SetValue(ref maximalAspectRatio, value);
    }

    public double MinimalWidth
    {
        get => minimalWidth;
        set => SetValue(ref minimalWidth, value);
    }

    public int SelectedCurve
    {
        get => selectedCurve;
        set => SetValue(ref selectedCurve, value);
    }

    public int SelectedSample
    {
        get => selectedSample;
        set => SetValue(ref selectedSample, value);
    }

    [RamphastosWatchOnClient]
    public Guid Selected
    {
        get => selected;
        // The chart reloads only when SetValue reports an actual change, so assigning the same
        // Guid does nothing.
        set
        {
            if (SetValue(ref selected, value))
            {
                UpdateSelection();
            }
        }
    }

    public bool InvalidData
    {
        get => invalidData;
        private set => SetValue(ref invalidData, value);
    }

    public string? Message
    {
        get => message;
        private set => SetValue(ref message, value);
    }

    /// <summary>
    /// Context selection feeds Selected. Because UpdateSelection writes back only when the values
    /// differ, the round trip stops after one pass.
    /// </summary>
    private void SelectionChanged(DataContextSelectionChangedEventArgs<Guid> args)
    {
        Selected = args.SelectedElement;
    }

    /// <summary>
    /// Reloads first, then syncs the context, which must be non-null here.
    /// </summary>
    private void UpdateSelection()
    {
        UpdateCharFromDataSource(DataSource!.DefaultConditionOid);
        if (Context!.SelectedItem != Selected)
        {
            Context.SelectedItem = Selected;
        }
    }
}
