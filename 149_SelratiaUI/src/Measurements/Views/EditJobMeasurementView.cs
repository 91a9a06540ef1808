/*
 * Empty view class for the measurement edit screen, built on RamphastosView.
 */
using ObriLin.Core;

namespace Selratia.Ui.Measurements.Views;

public class EditJobMeasurementView : RamphastosView
{

    public EditJobMeasurementView()
    {
    }
}
