/*
 * Empty view class for the measurements screen, built on RamphastosView.
 */
using ObriLin.Core;

namespace Selratia.Ui.Measurements.Views;

public class MeasurementsView : RamphastosView
{
    public MeasurementsView()
    {
    }
}
