/*
 * An empty view type that derives from RamphastosView and adds no members of its own.
 */
using ObriLin.Core;

namespace Selratia.Ui.Widgets.CieLab2DChart.Views
{
    public class CieLab2DChartBaseView : RamphastosView
    {
    }
}
