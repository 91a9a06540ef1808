/*
 * Splits trend charts into numeric and non-numeric kinds.
 */
namespace Selratia.Ui.Widgets.TrendChart.ViewModels;

public enum TrendChartType
{
    Numeric,
    NonNumeric
}
