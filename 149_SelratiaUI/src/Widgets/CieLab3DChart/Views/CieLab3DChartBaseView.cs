/*
 * An empty view type with an explicit empty constructor, deriving from RamphastosView.
 */
using ObriLin.Core;

namespace Selratia.Ui.Widgets.CieLab3DChart.Views
{
    public class CieLab3DChartBaseView : RamphastosView
    {
        public CieLab3DChartBaseView()
           
        {
        }

    }
}
