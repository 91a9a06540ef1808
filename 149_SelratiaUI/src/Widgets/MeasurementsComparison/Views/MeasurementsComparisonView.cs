/*
 * Empty view class deriving from RamphastosView.
 */
using ObriLin.Core;


namespace Selratia.Ui.Widgets.MeasurementsComparison.Views;

public class MeasurementsComparisonView : RamphastosView
{
    public MeasurementsComparisonView() {
        
    }
}
