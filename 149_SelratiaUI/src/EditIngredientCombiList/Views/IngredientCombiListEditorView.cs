/*
 * Empty view class that the module pairs with the editor view model.
 */
using ObriLin.Core;

namespace Selratia.Ui.EditIngredientCombiList.Views
{
    public class IngredientCombiListEditorView : RamphastosView
    {
    }
}
