/*
 * Empty view type returned by DisclaimerTextViewModel.TypeofView; its behaviour comes from
 * RamphastosView.
 */
using ObriLin.Core;

namespace Selratia.Ui.Login.Views
{
    public class DisclaimerTextView : RamphastosView
    {
    }
}
