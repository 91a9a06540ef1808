/*
 * View type that ProductionRecipeModule pairs with ProductionRecipeViewModel.
 */
using ObriLin.Core;

namespace Selratia.Ui.ProductionRecipe.Views
{
    public class ProductionRecipeView : RamphastosView
    {
        public ProductionRecipeView()
        {
        }
    }
}
