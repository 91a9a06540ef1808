/*
 * Memberless RamphastosView subclass; LibraryModule maps QuickSearchViewModel to this view.
 */
using ObriLin.Core;

namespace Selratia.Ui.Library.Views;

public class QuickSearchView : RamphastosView
{
}
