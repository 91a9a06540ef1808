/*
 * Empty view class; MainModule pairs it with ToastrViewModel for rendering.
 */
using ObriLin.Core;

namespace Selratia.Ui.Main.Views
{
    public class ToastrView : RamphastosView
    {
    }
}
