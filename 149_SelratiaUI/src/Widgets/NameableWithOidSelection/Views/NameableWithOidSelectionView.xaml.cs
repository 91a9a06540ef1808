/*
 * A view class that derives from RamphastosView and has an empty constructor.
 */
using ObriLin.Core;

namespace Selratia.Ui.Widgets.NameableWithOidSelection.Views;

public class NameableWithOidSelectionView : RamphastosView
{
    public NameableWithOidSelectionView()
    {
    }
}
