/*
 * Declares an empty view that the import-export module's template registration pairs with
 * Jb5ImporterViewModel.
 */
using ObriLin.Core;

namespace Selratia.Ui.ImportExport.Jb5;

public class Jb5ImporterView : RamphastosView
{
}
