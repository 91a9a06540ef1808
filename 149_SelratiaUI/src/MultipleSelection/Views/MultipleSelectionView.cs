/*
 * View type for the multiple-selection screen, deriving from RamphastosView with no members.
 */
using ObriLin.Core;

namespace Selratia.Ui.MultipleSelection.Views
{
    public class MultipleSelectionView : RamphastosView
    {
    }
}
