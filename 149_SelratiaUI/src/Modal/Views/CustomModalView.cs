/*
 * Empty view class deriving from RamphastosView that adds no members.
 */
using ObriLin.Core;

namespace Selratia.Ui.Modal.Views
{
    public class CustomModalView : RamphastosView
    {
    }
}
