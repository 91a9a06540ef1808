/*
 * Strategy that checks an SctvChartDataPoint for invalid data and yields its upper and lower chart
 * arrays.
 */
using Selratia.Domain.Tuples;

namespace Selratia.Domain.Interfaces.Ui.Widgets.Settings;

public interface IToneValueChartToleranceTypeStrategy
{
    bool HasInvalidData(SctvChartDataPoint sctvChartDataPoint);
    double[] GetUpperChartData(SctvChartDataPoint sctvChartDataPoint);
    double[] GetLowerChartData(SctvChartDataPoint sctvChartDataPoint);
}
