/*
 * Code-behind with no members; ErrorModule registers it as the view for ErrorBaseViewModel.
 */
using ObriLin.Core;

namespace Selratia.Ui.Error.Views;

public class ErrorBaseView : RamphastosView
{
}
