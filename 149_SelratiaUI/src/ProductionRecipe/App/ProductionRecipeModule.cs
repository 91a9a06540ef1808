/*
 * Pairs ProductionRecipeViewModel with ProductionRecipeView as its data template and loads the
 * production recipe stylesheet from the Colibri.Ui resources.
 */
using Selratia.Ui.ProductionRecipe.ViewModels;
using Selratia.Ui.ProductionRecipe.Views;
using ObriLin.Core;

namespace Selratia.Ui.ProductionRecipe.App
{
    public class ProductionRecipeModule : RamphastosModule
    {
        protected override void Configure()
        {
             DataTemplateManager.RegisterDataTemplate<ProductionRecipeViewModel, ProductionRecipeView>();
            
            LoadCssFile("Colibri.Ui", "ProductionRecipe/style/productionRecipeStyle.css");
        }
    }

}
