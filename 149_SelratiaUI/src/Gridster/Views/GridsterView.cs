/*
 * Declares the gridster view type, which adds nothing to RamphastosView.
 */
using ObriLin.Core;

namespace Selratia.Ui.Gridster.Views
{
    public class GridsterView : RamphastosView
    {
    }
}
