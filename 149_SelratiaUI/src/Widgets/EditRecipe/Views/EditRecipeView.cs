/*
 * A view type that derives from RamphastosView and adds only an empty parameterless constructor.
 */
using HtmlAgilityPack;
using ObriLin.Core;
using System.Reflection.Emit;

namespace Selratia.Ui.Widgets.EditRecipe.Views
{
    public class EditRecipeView : RamphastosView
    {
        public EditRecipeView()
        {
        }
    }
}
