/*
 * Empty view class that the module pairs with SampleSelectionViewModel.
 */
using ObriLin.Core;

namespace Selratia.Ui.SampleSelection.Views;

public class SampleSelectionView : RamphastosView
{
    
}
