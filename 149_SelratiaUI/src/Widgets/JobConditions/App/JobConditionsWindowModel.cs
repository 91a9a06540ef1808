/*
 * Window model whose root view model is the injected job conditions view model, set during
 * Initialize.
 */
using Selratia.Ui.Widgets.JobConditions.ViewModels;
using ObriLin.Core;

namespace Selratia.Ui.Widgets.JobConditions.App
{
	public class JobConditionsWindowModel : RamphastosWindowModel
	{
		public JobConditionsViewModel JobConditionsViewModel { get; set; }

		protected override void Initialize()
		{
			base.RootViewModel = JobConditionsViewModel;
		}
	}
}
