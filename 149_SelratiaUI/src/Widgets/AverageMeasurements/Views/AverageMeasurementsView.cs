/*
 * Declares a view type deriving from RamphastosView whose constructor does nothing.
 */
using ObriLin.Core;

namespace Selratia.Ui.Widgets.AverageMeasurements.Views
{
    public class AverageMeasurementsView : RamphastosView
    {
        public AverageMeasurementsView()
        {
        }
    }
}
