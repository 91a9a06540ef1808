/*
 * Empty view class; MainModule pairs it with MainViewModel for rendering.
 */
using ObriLin.Core;

namespace Selratia.Ui.Main.Views
{
    public class MainView : RamphastosView
    {
    }
}
