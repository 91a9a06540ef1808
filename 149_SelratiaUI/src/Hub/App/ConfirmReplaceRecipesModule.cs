/*
 * Loads the confirm-replace-recipes stylesheet and registers the view that renders
 * ConfirmReplaceRecipesViewModel when the module is configured.
 */
using ObriLin.Core;

namespace Selratia.Ui.Hub.App
{
    public class ConfirmReplaceRecipesModule : RamphastosModule
    {
        protected override void Configure()
        {
            LoadCssFile("Colibri.Ui", "Hub/Style/confirmReplaceRecipes.css");
            DataTemplateManager.RegisterDataTemplate<ViewModels.ConfirmReplaceRecipesViewModel, Views.ConfirmReplaceRecipesView>();
        }
    }
}
