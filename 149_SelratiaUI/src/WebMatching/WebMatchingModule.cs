/*
 * Registers the web matching screens, pairing each of eleven view model types with the empty view
 * class of matching name. The module does nothing else: it loads no stylesheet and imports no
 * other module.
 */
using Selratia.Ui.Interfaces;
using Selratia.Ui.WebMatching.ViewModels;
using Selratia.Ui.WebMatching.Views;
using ObriLin.Core;

namespace Selratia.Ui.WebMatching;

public class WebMatchingModule : RamphastosModule, IWebMatchingModule
{
	/// <summary>
	/// Each call pairs a view model type with its view type. Registration is keyed by the exact
	/// view model type, so a ColorantSetManagerViewModel gets its own pairing even when
	/// ColorantSetManagerBaseViewModel also has one.
	/// </summary>
	protected override void Configure()
	{
		DataTemplateManager.RegisterDataTemplate<WebMatchingViewModel, WebMatchingView>();
		DataTemplateManager.RegisterDataTemplate<InkMatchTicketTemplateViewModel, InkMatchTicketTemplateView>();
		DataTemplateManager.RegisterDataTemplate<InkMatchTicketViewModel, InkMatchTicketView>();
		DataTemplateManager.RegisterDataTemplate<NewInkMatchTicketViewModel, NewInkMatchTicketView>();
		DataTemplateManager.RegisterDataTemplate<InkMatchLeftoverViewModel, InkMatchLeftoverView>();
		DataTemplateManager.RegisterDataTemplate<InkMatchCalibrationTemplatesViewModel, InkMatchCalibrationTemplatesView>();
		DataTemplateManager.RegisterDataTemplate<InkMatchSubstrateCalibrationViewModel, InkMatchSubstrateCalibrationView>();
		DataTemplateManager.RegisterDataTemplate<InkMatchFilmThicknessCalibrationViewModel, InkMatchFilmThicknessCalibrationView>();
		DataTemplateManager.RegisterDataTemplate<ColorantSetManagerBaseViewModel, ColorantSetManagerBaseView>();
		DataTemplateManager.RegisterDataTemplate<IngredientManagerViewModel, IngredientManagerView>();
		DataTemplateManager.RegisterDataTemplate<ColorantSetManagerViewModel, ColorantSetManagerView>();
	}
}
