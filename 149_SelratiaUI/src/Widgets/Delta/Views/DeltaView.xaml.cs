/*
 * Code-behind for the delta view; it declares only an empty constructor.
 */
using ObriLin.Core;

namespace Selratia.Ui.Widgets.Delta.Views
{
    internal class DeltaView : RamphastosView
    {
        public DeltaView()
        {
        }
    }
}
