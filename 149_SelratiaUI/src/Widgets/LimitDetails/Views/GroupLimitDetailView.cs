/*
 * Declares a view type that derives from RamphastosView and adds no members.
 */
using ObriLin.Core;

namespace Selratia.Ui.Widgets.LimitDetails.Views;

public class GroupLimitDetailView : RamphastosView
{
}
