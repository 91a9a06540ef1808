/*
 * Registers the job conditions widget: imports the modules it depends on, loads its stylesheet and
 * maps each of its three view models to its view.
 */
using Selratia.Ui.Widgets.AttributeParametersEditor.App;
using Selratia.Ui.Widgets.JobConditions.ViewModels;
using Selratia.Ui.Widgets.JobConditions.Views;
using ObriLin.Core;

namespace Selratia.Ui.Widgets.JobConditions.App
{
	public class JobConditionsModule : RamphastosModule
	{
		protected override void Configure()
		{
			Import(new BootstrapModule());
			Import(new RamTouchSpinModule());
			Import(new AttributeParametersModule());
			LoadCssFile("Colibri.Ui", "Widgets/JobConditions/style/jobConditions.css");
			// Maps each view model type to the view used to render it.
			DataTemplateManager.RegisterDataTemplate<JobConditionsViewModel, JobConditionsView>();
			DataTemplateManager.RegisterDataTemplate<JobConditionViewModel, JobConditionView>();
			DataTemplateManager.RegisterDataTemplate<FilterJobConditionViewModel, FilterJobConditionView>();
		}
	}
}
