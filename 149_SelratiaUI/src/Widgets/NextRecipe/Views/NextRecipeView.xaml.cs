/*
 * A view class that derives from RamphastosView and has an empty constructor.
 */
using ObriLin.Core;

namespace Selratia.Ui.Widgets.NextRecipe.Views;

internal class NextRecipeView : RamphastosView
{
    public NextRecipeView()
    {
    }
}
