/*
 * An empty view type whose behaviour all comes from RamphastosView.
 */
using ObriLin.Core;

namespace Selratia.Ui.Widgets.SpectrumChart.Views;

public class SpectrumChartView : RamphastosView
{
}
