/*
 * View type with no members of its own; its behaviour comes from RamphastosView.
 */
using ObriLin.Core;

namespace Selratia.Ui.Login.Views
{
    public class DisclaimerView : RamphastosView
    {
    }
}
