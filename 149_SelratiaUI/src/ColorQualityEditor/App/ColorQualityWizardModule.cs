/*
 * Module for the color quality creation wizard. Configure imports the shared UI, chart, progress
 * bar, target selection, limit and strip chart modules, plus the editor's stylesheet module. It
 * also adds the colorQualityWizardModule AngularJS module. It then maps the wizard, limits tab and
 * helper view models to their views. The Gridster and title mappings are registered here as in
 * ColorQualityModule, which this module does not import.
 */
using Selratia.Ui.ColorQualityEditor.Views.Tabs;
using Selratia.Ui.ColorQualityEditor.Views.Wizard;
using ObriLin.Core;
using ObriLin.Core.Files;
using Selratia.Ui.Gridster;
using Selratia.Ui.ColorQualityEditor.ViewModels;
using Selratia.Ui.ColorQualityEditor.ViewModels.Wizard;
using Selratia.Ui.ColorQualityEditor.Views;
using Selratia.Ui.ColorQualityEditor.ViewModels.Tabs;
using Selratia.Ui.LimitCreation.App;
using Selratia.Ui.ProgressBar.ViewModels;
using Selratia.Ui.ProgressBar.Views;
using Selratia.Ui.Gridster.ViewModels;
using Selratia.Ui.Gridster.Views;
using Selratia.Ui.Widgets.LimitDetails.App;
using Selratia.Ui.Widgets.SingleAndMultiTargetSelection.App;
using Selratia.Ui.StripChartDefinition.Main.App;

namespace Selratia.Ui.ColorQualityEditor.App;

using ViewModels.Wizard;
using Views.Wizard;

public class ColorQualityWizardModule : RamphastosModule
{
    protected override void Configure()
    {
        // Modules and scripts are loaded before the data templates are registered, in the same
        // order as in ColorQualityModule.
        LoadFiles();

        RegisterDataTemplates();
    }

    private void LoadFiles()
    {
        Import(new BootstrapModule());

        Import(new FontAwesomeModule());

        Import(new GridsterModule());

        Import(new ProgressBarModule());

        Import(new ChartModule());

        Import(new MosaicModule());

        // Added directly among the imports; ColorQualityWizardJsModule builds a new instance on
        // each call.
        AngularJsModules.Add(ColorQualityWizardJsModule());

        Import(new UtilitiesModule());

        Import(new TabMenuModule());

        Import(new SingleAndMultiTargetSelectionModule());

        // Reuses the editor's nested style module, so the wizard loads the same colorQuality.css.
        Import(new ColorQualityModule.ColorQualityStyleModule());

        Import(new LimitCreationModule());
        Import(new LimitDetailsModule());

        Import(new StripChartDefinitionModule());
    }

    private void RegisterDataTemplates()
    {
        DataTemplateManager.RegisterDataTemplate<GridsterViewModel, GridsterView>();
        DataTemplateManager.RegisterDataTemplate<ProgressBarViewModel, ProgressBarView>();
        DataTemplateManager.RegisterDataTemplate<ColorQualityTitleViewModel, ColorQualityTitleView>();
        DataTemplateManager.RegisterDataTemplate<ColorQualityWizardWidgetChooserViewModel, ColorQualityWizardWidgetChooserView>();
        DataTemplateManager.RegisterDataTemplate<ColorQualityWizardJobInformationViewModel, ColorQualityWizardJobInformationView>();
        DataTemplateManager.RegisterDataTemplate<ColorQualityWizardTargetViewModel, ColorQualityWizardTargetView>();
        DataTemplateManager.RegisterDataTemplate<ColorQualityWizardLimitsViewModel, ColorQualityWizardLimitsView>();
        DataTemplateManager.RegisterDataTemplate<ColorQualityWizardDisplayViewModel, ColorQualityWizardDisplayView>();
        DataTemplateManager.RegisterDataTemplate<ColorQualityWizardConditionsViewModel, ColorQualityWizardConditionsView>();
        DataTemplateManager.RegisterDataTemplate<ColorQualityWizardMainViewModel, ColorQualityWizardMainView>();
        DataTemplateManager.RegisterDataTemplate<ColorQualityWizardShadeSelectionViewModel, ColorQualityWizardShadeSelectionView>();
        // The CMYK and the single/multi limits tab view models share one view, LimitsGroupTabView.
        DataTemplateManager.RegisterDataTemplate<LimitsGroupTabForCmykViewModel, LimitsGroupTabView>();
        DataTemplateManager.RegisterDataTemplate<LimitsGroupTabForSingleMultiViewModel, LimitsGroupTabView>();
        DataTemplateManager.RegisterDataTemplate<LimitsSummaryTabViewModel, LimitsSummaryTabView>();
        DataTemplateManager.RegisterDataTemplate<LimitsTabsViewModel, LimitsTabsView>();
        DataTemplateManager.RegisterDataTemplate<SelratiaEmptyViewModel, SelratiaEmptyView>();
        DataTemplateManager.RegisterDataTemplate<CxFDownloadViewModel, CxFDownloadView>();
    }
    
    /// <summary>
    /// Builds the AngularJS module named colorQualityWizardModule, with one controller script under
    /// Selratia.Ui.
    /// </summary>
    private static AngularJsModule ColorQualityWizardJsModule()
    {
        var angularJsModule = new AngularJsModule( "colorQualityWizardModule");
        angularJsModule.AddFile( new JsFile("Selratia.Ui", "ColorQualityEditor/js/controllers/colorQualityWizardController.js"));
        return angularJsModule;
    }
}
