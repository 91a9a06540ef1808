/*
 * Declares the view that the replace-recipes confirmation view model creates.
 */
namespace Selratia.Ui.Hub.Views;

using ObriLin.Core;

public class ConfirmReplaceRecipesView : RamphastosView
{
    public ConfirmReplaceRecipesView()
    {
    }
}
