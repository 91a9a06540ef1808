/*
 * On configuration, pairs each of the two administration view models with its view through the
 * data template manager, then loads the administration stylesheet.
 */
using ObriLin.Core;
using Selratia.Ui.Administration.ViewModels;
using Selratia.Ui.Administration.Views;

namespace Selratia.Ui.Administration.App;

public class AdministrationModule : RamphastosModule
{
	protected override void Configure()
	{
		DataTemplateManager.RegisterDataTemplate<EditDefaultGroupViewModel, EditDefaultGroupView>();
		DataTemplateManager.RegisterDataTemplate<AdministrationMainViewModel, AdministrationMainView>();
		// The stylesheet path is relative to the location named by the first two arguments.
		LoadCssFile("Colibri.Ui", "Colibri.Ui",
			"Administration/style/administration.css");
	}
}
