/*
 * Declares TargetWidgetView, a RamphastosView subclass that adds no members of its own.
 */
using ObriLin.Core;

namespace Selratia.Ui.Widgets.Target.Views
{
    internal class TargetWidgetView : RamphastosView
    {
    }
}
