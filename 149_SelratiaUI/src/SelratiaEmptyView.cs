/*
 * View with no members, which EmptyModule pairs with the empty view models.
 */
using ObriLin.Core;

namespace Selratia.Ui;

public class SelratiaEmptyView : RamphastosView
{
}
