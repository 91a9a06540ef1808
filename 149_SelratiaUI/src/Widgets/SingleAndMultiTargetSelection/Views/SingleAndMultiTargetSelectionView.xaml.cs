/*
 * Declares an empty view class on RamphastosView that adds no behavior of its own.
 */
using ObriLin.Core;

namespace Selratia.Ui.Widgets.SingleAndMultiTargetSelection.Views
{
    internal class SingleAndMultiTargetSelectionView : RamphastosView
    {
        public SingleAndMultiTargetSelectionView()
        {
        }
    }
}
