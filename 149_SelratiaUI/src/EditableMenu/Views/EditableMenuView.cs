/*
 * Declares a view class deriving from RamphastosView that adds no members.
 */
using ObriLin.Core;

namespace Selratia.Ui.EditableMenu.Views
{
    public class EditableMenuView : RamphastosView
    {
    }
}
