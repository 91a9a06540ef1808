/*
 * An empty view class deriving from RamphastosView that adds no members.
 */
using ObriLin.Core;

namespace Selratia.Ui.Widgets.Shade.Views
{
    internal class SampleShadeView : RamphastosView
    {
    }
}
