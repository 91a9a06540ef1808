/*
 * Empty view type that takes all of its behavior from RamphastosView.
 */
using RamphastosView = ObriLin.Core.RamphastosView;

namespace Selratia.Ui.Widgets.TrendChart.Views;

public class TrendChartView : RamphastosView
{
}
