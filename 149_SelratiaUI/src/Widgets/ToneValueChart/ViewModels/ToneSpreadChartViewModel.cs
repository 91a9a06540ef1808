/*
 * Builds the tone spread variant of the tone value chart, limited to cyan, magenta and yellow.
 * Overrides of the abstract base pick the curves and points. GetTolerances draws a single shared
 * band rather than one band per colour. For each whole-number breakdown level it averages the
 * colours' TVI and adds the widest lower and upper spread limits found at that level. No nominal
 * curves are produced, and the title joins the tone spread label with the condition postfix.
 */
using System.Linq;
using Selratia.Domain.DbEntities.ColorQualityAggregate.WidgetSettings;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.Interfaces.Ui.Widgets;
using Selratia.Domain.Tuples;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Widgets.ToneValueChart.Models;

namespace Selratia.Ui.Widgets.ToneValueChart.ViewModels;

public class ToneSpreadChartViewModel(IColibriLogger logger, IObjectFactory objectFactory, ToneSpreadChartSettings chartSettings) : AbstractToneValueChartViewModel<ToneSpreadChartSettings>(logger, objectFactory, chartSettings), IToneSpreadWidget
{
    /// <summary>
    /// Keeps only curves whose colour is cyan, magenta or yellow; black curves are dropped.
    /// </summary>
    protected override List<ToneValueChartDataCurve> FilterCurves(IReadOnlyCollection<ToneValueChartDataCurve> tviChartDataCurves)
    {
        return tviChartDataCurves.Where(c => IsToneSpreadRelevant(c.ProcessColorIndexEnum)).ToList();
    }

    /// <summary>
    /// Keeps cyan, magenta and yellow points that have a known breakdown level, sorted ascending by
    /// level; GetTolerances runs every curve's points through this filter.
    /// </summary>
    protected override List<TviChartDataPoint> FilterAndOrder(IReadOnlyCollection<TviChartDataPoint> tviChartDataPoints)
    {
        return tviChartDataPoints.Where(p => IsToneSpreadRelevant(p.ProcessColorIndexEnum) && !double.IsNaN(p.BreakdownLevelPercent)).OrderBy(p => p.BreakdownLevelPercent).ToList();
    }

    private static bool IsToneSpreadRelevant(Domain.Constants.ProcessColorIndexEnum processColorIndexEnum)
    {
        return processColorIndexEnum is
            Domain.Constants.ProcessColorIndexEnum.Cyan or
            Domain.Constants.ProcessColorIndexEnum.Magenta or
            Domain.Constants.ProcessColorIndexEnum.Yellow;
    }

    /// <summary>
    /// Returns two curves, the lower limit and then the upper limit, both green and named with the
    /// tone spread label; if no level yields a complete point, both carry empty data.
    /// </summary>
    protected override List<ToneValueCurve> GetTolerances(Guid conditionOid)
    {
        if (DataSource?.ToneValueChartData(conditionOid)?.DataCurves == null)
        {
            Logger.Debug("No data curves - no tolerances.");
            return [];
        }

        // Both maps are keyed by truncated breakdown level: averages holds one TVI slot per
        // colour, and minmax holds the lowest lower limit and the highest upper limit seen across
        // all colours.
        var averages = new Dictionary<int, double[]>();
        var minmax = new Dictionary<int, double[]>();
        foreach (var curve in DataSource.ToneValueChartData(conditionOid).DataCurves)
        {
            // Slot in the three-entry averages array, taken as the curve's colour enum value minus
            // one.
            var i = (int)curve.ProcessColorIndexEnum - 1;

            foreach (var point in FilterAndOrder(curve.DataPoints))
            {
                if (double.IsNaN(point.BreakdownLevelPercent) || double.IsNaN(point.DeltaSpreadLowerLimit) || double.IsNaN(point.DeltaSpreadUpperLimit))
                {
                    continue; // skip incomplete data points.
                }

                // Casting truncates, so levels 49.6 and 49.2 both land on key 49, and a later
                // point of the same colour at that key overwrites the earlier TVI.
                var key = (int)point.BreakdownLevelPercent;
                // The limit array starts at zero, so the lower limit only moves below 0 and the upper
                // only above 0; the band always includes zero spread.
                minmax.TryAdd(key, new double[2]);
                averages.TryAdd(key, [double.NaN, double.NaN, double.NaN]);
                // A colour with no point at this key leaves its slot unset, so it is left out of
                // the mean.
                averages[key][i] = point.Tvi;

                // Widens the band across colours: a lower limit of -4 from one colour and -6 from
                // another leaves -6.
                if (point.DeltaSpreadLowerLimit < minmax[key][0])
                {
                    minmax[key][0] = point.DeltaSpreadLowerLimit;
                }

                if (point.DeltaSpreadUpperLimit > minmax[key][1])
                {
                    minmax[key][1] = point.DeltaSpreadUpperLimit;
                }
            }
        }

        // min max limits
        var maxValues = new List<double[]>();
        var minValues = new List<double[]>();
        if (minmax.Any())
        {
            // Walking the keys in ascending order keeps the limit points sorted by level.
            foreach (var t in minmax.OrderBy(t => t.Key))
            {
                var key = t.Key;
                // Mean of the present colours' TVI, e.g. 18, 20 and 22 give 20; with limits -4 and
                // +4 at key 50 the band is 16 to 24, stored as [50, 66, 16] and [50, 74, 24].
                var mean = averages[key].Where(v => !double.IsNaN(v)).DefaultIfEmpty(double.NaN).Average();
                // If every TVI stored at this key is NaN, the mean is NaN and so are both limits.
                var min = mean + t.Value[0];
                var max = mean + t.Value[1];
                // Each point is [level, level + value, value].
                maxValues.Add([key, max + key, max]);
                minValues.Add([key, min + key, min]);
            }
            // ensure limits start at 0 and end at 100
            if (!maxValues.Any(d => d[0].Equals(0)))
            {
                // Anchor points at 0 and 100 carry a zero value so the band closes at both ends of
                // the axis.
                maxValues.Insert(0, [0, 0, 0]);
            }
            if (!minValues.Any(d => d[0].Equals(0)))
            {
                minValues.Insert(0, [0, 0, 0]);
            }
            if (!maxValues.Any(d => d[0].Equals(100)))
            {
                maxValues.Add([100, 100, 0]);
            }
            if (!minValues.Any(d => d[0].Equals(100)))
            {
                minValues.Add([100, 100, 0]);
            }
        }

        // The counter ends at 2, so the log always reports two curves.
        var number = 0;
        var tviToleranceCurves = new List<ToneValueCurve>();
        tviToleranceCurves.Add(new ToneValueCurve(LiteralsResx.ToneSpread, XLabel, number++, ToneValueCurve.CurveType.MinLimit, Domain.Constants.SelratiaColor.Green.ToHtml(), minValues.ToArray()));
        tviToleranceCurves.Add(new ToneValueCurve(LiteralsResx.ToneSpread, XLabel, number++, ToneValueCurve.CurveType.MaxLimit, Domain.Constants.SelratiaColor.Green.ToHtml(), maxValues.ToArray()));

        Logger.DebugFormat("Created '{0}' tone spread tolerances curves.", number);
        return tviToleranceCurves;
    }

    /// <summary>
    /// Always empty, so this chart has no nominal series.
    /// </summary>
    protected override List<ToneValueCurve> GetNominalCurves(Guid conditionOid)
    {
        return new List<ToneValueCurve>(); // no nominal curves for tone spread chart.
    }

    /// <summary>
    /// Tone spread label plus the condition postfix; a null condition selection model contributes
    /// an empty string.
    /// </summary>
    public override string Title => $"{LiteralsResx.ToneSpread}{ConditionSelectionViewModel?.GetConditionPostFix(DataSource.ConditionNameAndOidList, false, DataSource.DefaultConditionOid)}";
}
