/*
 * Declares a view deriving from RamphastosView whose constructor does nothing.
 */
using ObriLin.Core;

namespace Selratia.Ui.ImportExport.Ifrx;

public class IfrxRecipeImporterView : RamphastosView
{
    public IfrxRecipeImporterView()
    {

    }
}
