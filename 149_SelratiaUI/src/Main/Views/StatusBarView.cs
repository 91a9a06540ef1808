/*
 * Empty view class; MainModule pairs it with StatusBarViewModel for rendering.
 */
using ObriLin.Core;

namespace Selratia.Ui.Main.Views
{
    public class StatusBarView : RamphastosView
    {
    }
}
