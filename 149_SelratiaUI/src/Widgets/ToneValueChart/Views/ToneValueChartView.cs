/*
 * Empty view class deriving from RamphastosView; it adds no members.
 */
using ObriLin.Core;

namespace Selratia.Ui.Widgets.ToneValueChart.Views;

public class ToneValueChartView : RamphastosView
{
}
