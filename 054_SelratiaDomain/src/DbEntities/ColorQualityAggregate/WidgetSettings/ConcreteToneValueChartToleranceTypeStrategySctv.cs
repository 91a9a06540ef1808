/*
 * Turns one SctvChartDataPoint into tolerance chart data using the plain Sctv limits rather than
 * the delta ones. HasInvalidData flags the point when the breakdown percent, the nominal value or
 * either limit is NaN.
 */
using Selratia.Domain.Interfaces.Ui.Widgets.Settings;
using Selratia.Domain.Tuples;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate.WidgetSettings;

public class ConcreteToneValueChartToleranceTypeStrategySctv : IToneValueChartToleranceTypeStrategy
{
	public bool HasInvalidData(SctvChartDataPoint sctvChartDataPoint)
	{
		return double.IsNaN(sctvChartDataPoint.BreakdownLevelPercent) ||
			   double.IsNaN(sctvChartDataPoint.NominalSctv) ||
			   double.IsNaN(sctvChartDataPoint.SctvLowerLimit) ||
			   double.IsNaN(sctvChartDataPoint.SctvUpperLimit);
	}

	public double[] GetUpperChartData(SctvChartDataPoint sctvChartDataPoint)
	{
		return [sctvChartDataPoint.BreakdownLevelPercent, sctvChartDataPoint.BreakdownLevelPercent + sctvChartDataPoint.SctvUpperLimit,
			sctvChartDataPoint.SctvUpperLimit];
	}

	public double[] GetLowerChartData(SctvChartDataPoint sctvChartDataPoint)
	{
		// The limit is added to the breakdown percent as it is: with 60 and a lower limit of -4
		// this gives [60, 56, -4].
		return [sctvChartDataPoint.BreakdownLevelPercent, sctvChartDataPoint.BreakdownLevelPercent + sctvChartDataPoint.SctvLowerLimit,
			sctvChartDataPoint.SctvLowerLimit];
	}
}
