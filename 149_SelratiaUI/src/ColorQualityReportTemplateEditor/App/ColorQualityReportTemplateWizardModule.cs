/*
 * Module setup for the report template wizard. Configure first imports the shared UI modules and
 * registers the wizard's script and style files, then maps each view-model type to the view type
 * that renders it. The static helper builds the AngularJS module holding the wizard's two
 * controller scripts, and LoadFiles adds it to this module's AngularJS modules. Each registration
 * pairs one view model with one view, so a view model added to the wizard without a matching
 * registration here has no template to render it.
 */
using Selratia.Framework;
using Selratia.Ui.ColorQualityReportTemplateEditor.ViewModels;
using Selratia.Ui.ColorQualityReportTemplateEditor.Views;
using Selratia.Ui.EditableMenu.ViewModels;
using Selratia.Ui.EditableMenu.Views;
using Selratia.Ui.Gridster.ViewModels;
using Selratia.Ui.Gridster.Views;
using Selratia.Ui.ProgressBar;
using Selratia.Ui.ToDoList.ViewModels;
using Selratia.Ui.ToDoList.Views;
using ObriLin.Core;
using ObriLin.Core.Files;
using ProgressBarView = Selratia.Ui.ProgressBar.Views.ProgressBarView;
using ProgressBarViewModel = Selratia.Ui.ProgressBar.ViewModels.ProgressBarViewModel;

namespace Selratia.Ui.ColorQualityReportTemplateEditor.App;

public class ColorQualityReportTemplateWizardModule : RamphastosModule
{
	protected override void Configure()
	{
		this.LoadFiles();
		this.RegisterDataTemplates();
		
	}

	/// <summary>
	/// Imports the dependency modules, adds the wizard's AngularJS module, and loads its stylesheet
	/// from the Selratia.Ui resource location.
	/// </summary>
	private void LoadFiles()
	{
		this.Import(new BootstrapModule());
		this.Import(new FontAwesomeModule());
		this.Import(new ProgressBarModule());
		this.Import(new ToDoListModule());
		this.Import(new UtilitiesModule());
		this.Import(new EditableMenuModule());
		this.Import(new GridsterModule());
		this.Import(new MosaicModule());
		this.AngularJsModules.Add(ColorQualityReportTemplateWizardJsModule());
		this.LoadCssFile("Selratia.Ui", "ColorQualityReportTemplateEditor/style/colorQualityReportTemplate.css");
	}

	private void RegisterDataTemplates()
	{
		// Gridster label and data-field items of the report template get their own views.
		this.DataTemplateManager.RegisterDataTemplate<
			ColorQualityReportTemplateGridsterLabelViewModel,
			ColorQualityReportTemplateGridsterLabelView>();
		
		this.DataTemplateManager.RegisterDataTemplate<
			ColorQualityReportTemplateGridsterDataFieldViewModel,
			ColorQualityReportTemplateGridsterDataFieldView>();
		
		// Templates for the shared components the wizard composes: progress bar, to-do list,
		// editable menu and gridster.
		this.DataTemplateManager.RegisterDataTemplate<
			ProgressBarViewModel,
			ProgressBarView>();
		this.DataTemplateManager.RegisterDataTemplate<
			ToDoListViewModel, 
			ToDoListView>();
		this.DataTemplateManager.RegisterDataTemplate<
			EditableMenuViewModel,
			EditableMenuView>();
		this.DataTemplateManager.RegisterDataTemplate<
			GridsterViewModel,
			GridsterView>();
		
		// Layout page, header/footer preview and style, and data-field selector views used inside
		// the wizard steps.
		this.DataTemplateManager.RegisterDataTemplate<
			ColorQualityReportTemplateLayoutPageViewModel,
			ColorQualityReportTemplateLayoutPageView>();
		this.DataTemplateManager.RegisterDataTemplate<
			ColorQualityReportTemplateHeaderFooterPreviewViewModel,
			ColorQualityReportTemplateHeaderFooterPreviewView>();
		this.DataTemplateManager.RegisterDataTemplate<
			ColorQualityReportTemplateHeaderFooterStyleViewModel,
			ColorQualityReportTemplateHeaderFooterStyleView>();
		this.DataTemplateManager.RegisterDataTemplate<
			ColorQualityReportTemplateDataFieldSelectorViewModel,
			ColorQualityReportTemplateDataFieldSelectorView>();
		
		// Wizard step views (information, header, footer, layout) and the main wizard view that
		// hosts them.
		this.DataTemplateManager.RegisterDataTemplate<
				ColorQualityReportTemplateWizardInformationViewModel, 
				ColorQualityReportTemplateWizardInformationView>();
		this.DataTemplateManager.RegisterDataTemplate<
				ColorQualityReportTemplateWizardHeaderViewModel, 
				ColorQualityReportTemplateWizardHeaderView>();
		this.DataTemplateManager.RegisterDataTemplate<
				ColorQualityReportTemplateWizardFooterViewModel, 
				ColorQualityReportTemplateWizardFooterView>();
		this.DataTemplateManager.RegisterDataTemplate<
				ColorQualityReportTemplateWizardLayoutViewModel, 
				ColorQualityReportTemplateWizardLayoutView>();
		this.DataTemplateManager.RegisterDataTemplate<
				ColorQualityReportTemplateWizardMainViewModel, 
				ColorQualityReportTemplateWizardMainView>();
	}

	/// <summary>
	/// Builds a new AngularJS module named colorQualityReportTemplateWizardModule on every call,
	/// holding the controller script and the data-field controller script, both taken from the
	/// Selratia.Ui resource location.
	/// </summary>
	public static AngularJsModule ColorQualityReportTemplateWizardJsModule()
	{
		var angularJsModule = new AngularJsModule(
				"colorQualityReportTemplateWizardModule");
			angularJsModule.AddFile(new JsFile(
				"Selratia.Ui",
				"ColorQualityReportTemplateEditor/js/colorQualityReportTemplateController.js"));
		angularJsModule.AddFile(new JsFile(
				"Selratia.Ui",
				"ColorQualityReportTemplateEditor/js/dataFieldController.js"));
		return angularJsModule;
	}
}
