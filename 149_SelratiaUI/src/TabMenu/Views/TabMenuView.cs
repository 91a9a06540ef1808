/*
 * Declares an empty view type deriving from RamphastosView, with no members.
 */
using ObriLin.Core;

namespace Selratia.Ui.TabMenu.Views
{
    public class TabMenuView : RamphastosView
    {
    }
}
