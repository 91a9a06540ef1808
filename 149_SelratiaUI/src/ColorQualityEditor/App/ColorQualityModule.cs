/*
 * Module for the color quality editor. Configure first imports the UI, chart, widget and report
 * modules it builds on and adds the colorQualityModule AngularJS module. It then maps its view
 * models to views. The configuration manager from the constructor is only passed on to the single
 * report module. A nested style module loads the editor stylesheet and is also imported by the
 * wizard module.
 */
using Selratia.Ui.Modal;

namespace Selratia.Ui.ColorQualityEditor.App;

using Selratia.Domain.Interfaces.Services;
using Selratia.Ui.Gridster;
using Selratia.Ui.ColorQualityEditor.ViewModels;
using Selratia.Ui.ColorQualityEditor.Views;
using Selratia.Ui.Grid.ViewModels;
using Selratia.Ui.Grid.Views;
using Selratia.Ui.ColorQualityEditor.Models;
using Selratia.Ui.ColorQualityEditor.ViewModels.Wizard;
using Selratia.Ui.ColorQualityEditor.Views.Wizard;
using Selratia.Ui.Gridster.ViewModels;
using Selratia.Ui.Gridster.Views;
using Selratia.Ui.SingleReports.App;
using Selratia.Ui.SingleReports.ViewModels;
using Selratia.Ui.SingleReports.Views;
using Selratia.Ui.TabMenu.ViewModels;
using Selratia.Ui.TabMenu.Views;
using ObriLin.Core;
using ObriLin.Core.Files;
using Selratia.Ui.Widgets.AverageMeasurements.App;
using Selratia.Ui.Widgets.ColorQualitySummary.App;
using Selratia.Ui.Widgets.MeasurementAssignment.App;

public class ColorQualityModule : RamphastosModule
{
    private readonly IConfigurationManager configurationManager;

    public ColorQualityModule(IConfigurationManager configurationManager)
    {
        this.configurationManager = configurationManager;
    }

    protected override void Configure()
    {
        // Imports and script modules are set up before the data templates are registered.
        LoadFiles();

        RegisterDataTemplates();
    }

    private void LoadFiles()
    {
        Import(new BootstrapModule());

        Import(new FontAwesomeModule());

        Import(new GridsterModule());

        Import(new AnimationModule());

        Import(new ChartModule());

        Import(new MosaicModule());

        // Added directly rather than imported; each call to ColorQualityJsModule builds a new
        // instance.
        AngularJsModules.Add(ColorQualityJsModule());

        Import(new UtilitiesModule());

        Import(new ColorPreviewModule());

        Import(new CountUpModule());

        Import(new TabMenuModule());

        Import(new MeasurementAssignmentModule());
        Import(new AveragingMeasurementAssignmentModule());
        Import(new AverageMeasurementsModule());
        Import(new ImageMeasurementPointModule());

        Import(new ColorQualitySummaryModule());

        // The only imported module that receives the injected configuration manager.
        Import(new ColorQualitySingleReportModule(configurationManager));

        Import(new ColorQualityStyleModule());

        Import(new SyncCheckModule());
    }

    private void RegisterDataTemplates()
    {
        DataTemplateManager.RegisterDataTemplate<TabMenuViewModel, TabMenuView>();
        DataTemplateManager.RegisterDataTemplate<ColorQualitySingleReportViewModel, ColorQualitySingleReportView>();
        DataTemplateManager.RegisterDataTemplate<ColorQualitySingleWidgetViewModel, ColorQualitySingleWidgetView>();
        DataTemplateManager.RegisterDataTemplate<GridsterViewModel, GridsterView>();
        DataTemplateManager.RegisterDataTemplate<ColorQualityMainViewModel, ColorQualityMainView>();
        DataTemplateManager.RegisterDataTemplate<ColorQualityTitleViewModel, ColorQualityTitleView>();
        DataTemplateManager.RegisterDataTemplate<ColorQualitySummaryWithActionsViewModel, ColorQualitySummaryWithActionsView>();
        DataTemplateManager.RegisterDataTemplate<ColorQualityWidgetsViewModel, ColorQualityWidgetsView>();
        // Registered for the closed generic type over JobSequenceModel, which is shown with the
        // shared GridView.
        DataTemplateManager.RegisterDataTemplate<GenericGridViewModel<JobSequenceModel>, GridView>();

        DataTemplateManager.RegisterDataTemplate<ColorQualityWizardRecipeViewModel, ColorQualityWizardRecipeView>();
    }

    /// <summary>
    /// Builds the AngularJS module named colorQualityModule, holding one controller script located
    /// under Selratia.Ui.
    /// </summary>
    public static AngularJsModule ColorQualityJsModule()
    {
        var angularJsModule =
            new AngularJsModule("colorQualityModule");
        angularJsModule.AddFile(new JsFile("Selratia.Ui", "ColorQualityEditor/js/controllers/colorQualityController.js"));
        return angularJsModule;
    }

    /// <summary>
    /// Imported here and by ColorQualityWizardModule, so the editor and the wizard load the same
    /// colorQuality.css.
    /// </summary>
    internal class ColorQualityStyleModule : RamphastosModule
    {
        protected override void Configure()
        {
            LoadCssFile("Selratia.Ui", "ColorQualityEditor/style/colorQuality.css");
        }
    }
}
