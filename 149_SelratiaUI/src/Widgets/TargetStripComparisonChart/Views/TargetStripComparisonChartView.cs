/*
 * Declares an empty view type deriving from RamphastosView for the chart.
 */
using ObriLin.Core;

namespace Selratia.Ui.Widgets.TargetStripComparisonChart.Views;

public class TargetStripComparisonChartView : RamphastosView
{
}
