/*
 * Empty view class; MainModule pairs it with InlineFrameViewModel for rendering.
 */
using ObriLin.Core;

namespace Selratia.Ui.Main.Views
{
    public class InlineFrameView : RamphastosView
    {
    }
}
