/*
 * Empty view class; MainModule pairs it with ChangePasswordViewModel for rendering.
 */
using ObriLin.Core;

namespace Selratia.Ui.Main.Views
{
    class ChangePasswordView : RamphastosView
    {
    }
}
