/*
 * Declares an empty view class whose behavior comes entirely from RamphastosView.
 */
using ObriLin.Core;

namespace Selratia.Ui.Widgets.AttributeSelection.Views
{
    public class AttributeSelectionView : RamphastosView
    {
    }
}
