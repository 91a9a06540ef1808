/*
 * Declares an empty view class whose behaviour comes entirely from its base view.
 */
using ObriLin.Core;

namespace Selratia.Ui.Widgets.LibraryContentTilesChart.Views;

public class LibraryContentTilesView : RamphastosView
{
}
