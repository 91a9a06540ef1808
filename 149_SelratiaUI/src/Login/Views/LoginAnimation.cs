/*
 * Internal view type with no members; its behaviour comes from RamphastosView.
 */
using ObriLin.Core;

namespace Selratia.Ui.Login.Views
{
    class LoginAnimation: RamphastosView
    {
    }
}
