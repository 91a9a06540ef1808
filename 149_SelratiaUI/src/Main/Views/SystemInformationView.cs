/*
 * Empty view class; MainModule pairs it with SystemInformationViewModel for rendering.
 */
using ObriLin.Core;

namespace Selratia.Ui.Main.Views
{
    public class SystemInformationView : RamphastosView
    {
    }
}
