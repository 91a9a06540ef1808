/*
 * Registers EditRecipeView as the data template used to display an EditRecipeViewModel.
 */
using Selratia.Ui.Widgets.EditRecipe.ViewModels;
using Selratia.Ui.Widgets.EditRecipe.Views;
using ObriLin.Core;

namespace Selratia.Ui.Widgets.EditRecipe.App
{
	public class EditRecipeModule : RamphastosModule
	{
		protected override void Configure()
		{
			DataTemplateManager.RegisterDataTemplate<EditRecipeViewModel, EditRecipeView>();
		}
	}
}
