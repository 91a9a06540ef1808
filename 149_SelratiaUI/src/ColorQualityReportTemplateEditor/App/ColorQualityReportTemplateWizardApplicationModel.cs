/*
 * Window model that opens the report template wizard on a new template with default values.
 * Initialize sets the title, builds and initializes the root view model, and hooks Closing so that
 * view model is disposed when the window closes.
 */
using Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.DependencyInjection;
using Selratia.Localization.Abstractions;
using Selratia.Ui.ColorQualityReportTemplateEditor.ViewModels;
using ObriLin.Core;

namespace Selratia.Ui.ColorQualityReportTemplateEditor.App;

public class ColorQualityReportTemplateWizardApplicationModel : RamphastosWindowModel
{
	private readonly IObjectFactory objectFactory;
	private readonly IWhiteLabelService whiteLabelService;
	private readonly IColorQualityReportTemplateFactory colorQualityReportTemplateFactory;

	public ColorQualityReportTemplateWizardApplicationModel(
		IObjectFactory objectFactory,
		IWhiteLabelService whiteLabelService,
		IColorQualityReportTemplateFactory colorQualityReportTemplateFactory)
	{
		this.objectFactory = objectFactory;
		this.whiteLabelService = whiteLabelService;
		this.colorQualityReportTemplateFactory = colorQualityReportTemplateFactory;
	}

	protected override void Initialize()
	{
		// The title joins the white-label job name and the localized report template literal with
		// one space.
		this.WindowTitle = whiteLabelService.JobName() + " " + LiteralsResx.ReportTemplate;

		var viewModel = objectFactory.Create<ColorQualityReportTemplateWizardMainViewModel>();
		// The wizard starts at the ReportTemplateLayout step, working on a freshly created default
		// template.
		viewModel.Initialize(
			colorQualityReportTemplateFactory.CreateWithDefaultValues(), 
			false,
			ColorQualityReportTemplateWizardStepEnumeration.ReportTemplateLayout);
		this.RootViewModel = viewModel;
		this.Closing += this.OnClose;
	}

	/// <summary>
	/// The as-cast with ?. makes this a no-op if RootViewModel is null or of another type; args is
	/// left untouched, so closing is never cancelled here.
	/// </summary>
	private void OnClose(RamphastosCancelEventArgs args)
	{
		(this.RootViewModel as ColorQualityReportTemplateWizardMainViewModel)?.Dispose();
	}
}
