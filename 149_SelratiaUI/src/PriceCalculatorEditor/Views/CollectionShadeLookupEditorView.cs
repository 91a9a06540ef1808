/*
 * Declares an empty view type deriving from RamphastosView that adds no behavior.
 */
using ObriLin.Core;

namespace Selratia.Ui.PriceCalculatorEditor.Views;

public class CollectionShadeLookupEditorView : RamphastosView
{
    public CollectionShadeLookupEditorView()
    {
    }
}
