/*
 * Code-behind for the view; it declares only an empty constructor.
 */
using ObriLin.Core;

namespace Selratia.Ui.Widgets.CorrectRecipe.Views
{
    public class EditPhysicalRecipeIngredientsView : RamphastosView
    {
        public EditPhysicalRecipeIngredientsView()
        {
        }
    }
}
