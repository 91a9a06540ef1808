/*
 * Empty view class; MainModule pairs it with PasteViewModel for rendering.
 */
using ObriLin.Core;

namespace Selratia.Ui.Main.Views
{
    public class PasteView : RamphastosView
    {
    }
}
