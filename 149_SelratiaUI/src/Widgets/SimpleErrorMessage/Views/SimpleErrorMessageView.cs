/*
 * An empty view class deriving from RamphastosView that adds no members.
 */
using ObriLin.Core;

namespace Selratia.Ui.Widgets.SimpleErrorMessage.Views
{
    public class SimpleErrorMessageView : RamphastosView
    {
    }
}
