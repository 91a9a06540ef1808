/*
 * Drives the TVI chart, where the user shows one process colour or all of them. Initialize fills a
 * colour selector, restores the saved choice from the chart settings and subscribes to changes.
 * Each change is written back to the settings and triggers a redraw. FilterCurves applies the
 * current choice. GetTolerances and GetNominalCurves then build per-colour series from each
 * point's nominal TVI and its lower and upper deviation limits. Dispose detaches the selection
 * handler.
 */
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Selratia.Domain.DbEntities.ColorQualityAggregate.WidgetSettings;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.Interfaces.Ui.Widgets;
using Selratia.Domain.Interfaces.Ui.Widgets.Settings;
using Selratia.Domain.Tuples;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Utilities;
using Selratia.Ui.Widgets.NameableWithOidSelection.ViewModels;
using Selratia.Ui.Widgets.ToneValueChart.Models;

namespace Selratia.Ui.Widgets.ToneValueChart.ViewModels;

public class ToneValueChartViewModel(IColibriLogger logger, IObjectFactory objectFactory, NameableWithOidSelectionViewModel processColorSelectionViewModel, DotGainChartSettings dotGainChartSettings) : AbstractToneValueChartViewModel<DotGainChartSettings>(logger, objectFactory, dotGainChartSettings), IToneValueWidget
{
    [Display(Name = nameof(LiteralsResx.ProcessColors))]
    public NameableWithOidSelectionViewModel ProcessColorSelectionViewModel { get => processColorSelectionViewModel; set => SetValue(ref processColorSelectionViewModel, value); }

    private bool showToleranceSettings;
    /// <summary>
    /// Controls whether tolerance settings are offered; it is false whenever all colours are
    /// selected.
    /// </summary>
    public bool ShowToleranceSettings { get => showToleranceSettings; set => SetValue(ref showToleranceSettings, value); }

    public override string Title => $"{LiteralsResx.TVI}{ConditionSelectionViewModel?.GetConditionPostFix(DataSource.ConditionNameAndOidList, false, DataSource.DefaultConditionOid)}";

    public override void Initialize(IWidgetSettingsModel widgetSettings)
    {
        // Options in display order: all colours first, then cyan, magenta, yellow and black, each
        // identified by a fixed oid from DotGainChartSettings.
        List<IHasReadableNameAndOid> colorNames =
        [
            new SimpleNameableWithOid(LiteralsResx.AllProcessColors, DotGainChartSettings.SelectionAll),
            new SimpleNameableWithOid(LiteralsResx.Cyan, DotGainChartSettings.SelectionCyan),
            new SimpleNameableWithOid(LiteralsResx.Magenta, DotGainChartSettings.SelectionMagenta),
            new SimpleNameableWithOid(LiteralsResx.YELLOW, DotGainChartSettings.SelectionYellow),
            new SimpleNameableWithOid(LiteralsResx.BLACK, DotGainChartSettings.SelectionBlack)
        ];
        // The options are set before base initialisation, with cyan passed as the default
        // selection.
        processColorSelectionViewModel.Initialize(LiteralsResx.ProcessColors, colorNames, DotGainChartSettings.SelectionCyan);

        base.Initialize(widgetSettings);

        // The saved choice replaces that default once base initialisation has run.
        ProcessColorSelectionViewModel.SelectedItemOid = ChartSettings.SelectedProcessColorOid;

        // The handler is attached only after the saved choice is restored, so that restore does
        // not reach ColorSelectionChanged through this subscription; Dispose removes it again.
        ProcessColorSelectionViewModel.SelectionHasChanged += ColorSelectionChanged;

        // Any saved choice other than all colours offers tolerance settings.
        ShowToleranceSettings = ChartSettings.SelectedProcessColorOid == DotGainChartSettings.SelectionAll ? false : true;

    }

    private void ColorSelectionChanged(object sender, Guid oid)
    {
        // Stored before the redraw so that FilterCurves, which reads the settings, sees the new
        // colour.
        ChartSettings.SelectedProcessColorOid = oid;
        if (oid == DotGainChartSettings.SelectionAll)
        {
            // tolerances not available for 'all colors' selection.
            ChartSettings.ShowTolerance = false;
            ShowToleranceSettings = false;
        }
        else
        {
            ShowToleranceSettings = true;
        }

        UpdateCharFromDataSourceAction();
    }

    /// <summary>
    /// Maps the selected oid to one colour; any oid that matches none of the four single colours,
    /// including the all-colours oid, returns every curve.
    /// </summary>
    protected override List<ToneValueChartDataCurve> FilterCurves(IReadOnlyCollection<ToneValueChartDataCurve> tviChartDataCurves)
    {
        if (ChartSettings.SelectedProcessColorOid == DotGainChartSettings.SelectionCyan)
        {
            return tviChartDataCurves.Where(curve => curve.ProcessColorIndexEnum == Domain.Constants.ProcessColorIndexEnum.Cyan).ToList();
        }

        if (ChartSettings.SelectedProcessColorOid == DotGainChartSettings.SelectionMagenta)
        {
            return tviChartDataCurves.Where(curve => curve.ProcessColorIndexEnum == Domain.Constants.ProcessColorIndexEnum.Magenta).ToList();
        }

        if (ChartSettings.SelectedProcessColorOid == DotGainChartSettings.SelectionYellow)
        {
            return tviChartDataCurves.Where(curve => curve.ProcessColorIndexEnum == Domain.Constants.ProcessColorIndexEnum.Yellow).ToList();
        }

        if (ChartSettings.SelectedProcessColorOid == DotGainChartSettings.SelectionBlack)
        {
            return tviChartDataCurves.Where(curve => curve.ProcessColorIndexEnum == Domain.Constants.ProcessColorIndexEnum.Black).ToList();
        }

        return tviChartDataCurves.ToList(); // all colors
    }

    /// <summary>
    /// Drops points with an unknown breakdown level and sorts the rest ascending, so every series
    /// runs from low to high level.
    /// </summary>
    protected override List<TviChartDataPoint> FilterAndOrder(IReadOnlyCollection<TviChartDataPoint> tviChartDataPoints)
    {
        return tviChartDataPoints.Where(dgr => !double.IsNaN(dgr.BreakdownLevelPercent)).OrderBy(dgr => dgr.BreakdownLevelPercent).ToList();
    }

    /// <summary>
    /// Builds a min curve and a max curve for each curve that passes FilterCurves, numbered 0 and 1
    /// for the first, 2 and 3 for the next, and so on.
    /// </summary>
    protected override List<ToneValueCurve> GetTolerances(Guid conditionOid)
    {
        if (DataSource?.ToneValueChartData(conditionOid)?.DataCurves == null)
        {
            Logger.Debug("No data curves - no tolerances.");
            return [];
        }

        var number = 0;
        var tviToleranceCurves = new List<ToneValueCurve>();
        foreach (var curve in FilterCurves(DataSource.ToneValueChartData(conditionOid).DataCurves))
        {
            var minValues = new List<double[]>();
            var maxValues = new List<double[]>();
            var filteredPoints = FilterAndOrder(curve.DataPoints);
            // A curve with no usable points still gets both limit curves, but with empty data and
            // no anchors.
            if (filteredPoints.Any())
            {
                foreach (var point in filteredPoints)
                {
                    // If points exist but all are incomplete, only the 0 and 100 anchors below end
                    // up in the lists.
                    if (double.IsNaN(point.BreakdownLevelPercent) || double.IsNaN(point.NominalTvi) || double.IsNaN(point.DeltaTviLowerLimit) || double.IsNaN(point.DeltaTviUpperLimit))
                    {
                        continue; // skip incomplete data points.
                    }

                    // Limits are absolute TVI values: nominal 20 with limits -3 and +5 at level 50
                    // gives max 25 and min 17, stored as [50, 75, 25] and [50, 67, 17].
                    var max = point.NominalTvi + point.DeltaTviUpperLimit;
                    var min = point.NominalTvi + point.DeltaTviLowerLimit;

                    maxValues.Add([point.BreakdownLevelPercent, point.BreakdownLevelPercent + max, max]);
                    minValues.Add([point.BreakdownLevelPercent, point.BreakdownLevelPercent + min, min]);
                }

                // ensure limits start at 0 and end at 100
                if (!minValues.Any(d => d[0].Equals(0)))
                {
                    // Anchor points at 0 and 100 with zero TVI close the band at the ends of
                    // the axis; added only when such a level is absent.
                    minValues.Insert(0, [0, 0, 0]);
                }
                if (!maxValues.Any(d => d[0].Equals(0)))
                {
                    maxValues.Insert(0, [0, 0, 0]);
                }
                if (!minValues.Any(d => d[0].Equals(100)))
                {
                    minValues.Add([100, 100, 0]);
                }
                if (!maxValues.Any(d => d[0].Equals(100)))
                {
                    maxValues.Add([100, 100, 0]);
                }
            }

            // Both limit curves take the source curve's name with YLabel appended, and its colour;
            // the min curve is added first.
            tviToleranceCurves.Add(new ToneValueCurve($"{curve.Name}{YLabel}", XLabel, number++, ToneValueCurve.CurveType.MinLimit, curve.HtmlColor, minValues.ToArray()));
            tviToleranceCurves.Add(new ToneValueCurve($"{curve.Name}{YLabel}", XLabel, number++, ToneValueCurve.CurveType.MaxLimit, curve.HtmlColor, maxValues.ToArray()));
        }

        Logger.DebugFormat("Created '{0}' TVI tolerances curves.", number);
        return tviToleranceCurves;
    }

    /// <summary>
    /// Builds one nominal curve per filtered curve, numbered from 0; unlike the tolerance curves,
    /// it adds no anchors at 0 and 100.
    /// </summary>
    protected override List<ToneValueCurve> GetNominalCurves(Guid conditionOid)
    {
        if (DataSource?.ToneValueChartData(conditionOid)?.DataCurves == null)
        {
            Logger.Debug("No data curves - no nominal curves.");
            return [];
        }

        var number = 0;
        var tviNominalCurves = new List<ToneValueCurve>();
        foreach (var curve in FilterCurves(DataSource.ToneValueChartData(conditionOid).DataCurves))
        {
            var data = new List<double[]>();
            foreach (var point in FilterAndOrder(curve.DataPoints))
            {
                if (double.IsNaN(point.BreakdownLevelPercent) || double.IsNaN(point.NominalTvi))
                {
                    continue; // skip incomplete data points.
                }

                var nominal = point.NominalTvi;
                // Uses the same [level, level + value, value] layout as the tolerance points.
                data.Add([point.BreakdownLevelPercent, point.BreakdownLevelPercent + nominal, nominal]);
            }

            tviNominalCurves.Add(new ToneValueCurve($"{curve.Name}{YLabel}", XLabel, number++, ToneValueCurve.CurveType.Nominal, curve.HtmlColor, data.ToArray()));
        }

        Logger.DebugFormat("Created '{0}' TVI tolerances curves.", number);
        return tviNominalCurves;
    }

    public override void Dispose()
    {
        // Removes the handler attached in Initialize before the base cleanup runs.
        ProcessColorSelectionViewModel.SelectionHasChanged -= ColorSelectionChanged;
        base.Dispose();
    }
}
