/*
 * An empty view class deriving from RamphastosView that adds no members.
 */
using ObriLin.Core;

namespace Selratia.Ui.Widgets.RecipeCorrectionHistory.Views
{
    internal class RecipeCorrectionHistoryGridView : RamphastosView
    {
    }
}
