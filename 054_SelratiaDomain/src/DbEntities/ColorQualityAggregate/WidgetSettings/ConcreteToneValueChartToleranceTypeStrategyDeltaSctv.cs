/*
 * Turns one SctvChartDataPoint into tolerance chart data using the delta limits. HasInvalidData
 * flags the point when the breakdown percent, the nominal value or either delta limit is NaN;
 * infinities are not flagged.
 */
using Selratia.Domain.Interfaces.Ui.Widgets.Settings;
using Selratia.Domain.Tuples;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate.WidgetSettings;

public class ConcreteToneValueChartToleranceTypeStrategyDeltaSctv : IToneValueChartToleranceTypeStrategy
{
	public bool HasInvalidData(SctvChartDataPoint sctvChartDataPoint)
	{
		return double.IsNaN(sctvChartDataPoint.BreakdownLevelPercent) ||
			   double.IsNaN(sctvChartDataPoint.NominalSctv) ||
			   double.IsNaN(sctvChartDataPoint.DeltaSctvLowerLimit) ||
			   double.IsNaN(sctvChartDataPoint.DeltaSctvUpperLimit);
	}

	public double[] GetUpperChartData(SctvChartDataPoint sctvChartDataPoint)
	{
		// Returns the breakdown percent, that percent plus the upper delta, and the delta alone:
		// with 40 and 5 this gives [40, 45, 5].
		return [sctvChartDataPoint.BreakdownLevelPercent, sctvChartDataPoint.BreakdownLevelPercent + sctvChartDataPoint.DeltaSctvUpperLimit,
			sctvChartDataPoint.DeltaSctvUpperLimit];
	}

	public double[] GetLowerChartData(SctvChartDataPoint sctvChartDataPoint)
	{
		return [sctvChartDataPoint.BreakdownLevelPercent, sctvChartDataPoint.BreakdownLevelPercent + sctvChartDataPoint.DeltaSctvLowerLimit,
			sctvChartDataPoint.DeltaSctvLowerLimit];
	}
}
