/*
 * Empty view class; MainModule pairs it with NavigationBarViewModel for rendering.
 */
using ObriLin.Core;

namespace Selratia.Ui.Main.Views
{
    public class NavigationBarView : RamphastosView
    {
    }
}
