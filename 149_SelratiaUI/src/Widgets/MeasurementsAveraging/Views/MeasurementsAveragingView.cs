/*
 * A bare view type, paired with the averaging view model by its module.
 */
using ObriLin.Core;

namespace Selratia.Ui.Widgets.MeasurementsAveraging.Views;

public class MeasurementsAveragingView : RamphastosView
{
    public MeasurementsAveragingView()
    {
    }
}
