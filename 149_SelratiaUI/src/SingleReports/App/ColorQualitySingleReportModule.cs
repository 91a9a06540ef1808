/*
 * Configures the resources and view mappings for the color quality single report window. Configure
 * first loads the dependent modules, the AngularJS modules and the report stylesheet, then
 * registers which view renders each view model type. The static ColorQualityReportModule builds
 * the report's own AngularJS module, which LoadFiles adds next to the color quality editor's
 * module. The injected configuration manager is only passed on to the Application Insights module.
 */
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Localization;
using Selratia.Ui.ColorQualityEditor.App;
using Selratia.Ui.ColorQualityEditor.Models;
using Selratia.Ui.ColorQualityEditor.ViewModels;
using Selratia.Ui.ColorQualityEditor.Views;
using Selratia.Ui.CustomProperties;
using Selratia.Ui.CustomProperties.ViewModels;
using Selratia.Ui.Grid;
using Selratia.Ui.Grid.ViewModels;
using Selratia.Ui.Grid.Views;
using Selratia.Ui.Gridster.ViewModels;
using Selratia.Ui.Gridster.Views;
using Selratia.Ui.SingleReports.Models;
using Selratia.Ui.SingleReports.ViewModels;
using Selratia.Ui.SingleReports.Views;
using Selratia.Ui.TabMenu.ViewModels;
using Selratia.Ui.TabMenu.Views;
using Selratia.Ui.Widgets.Colorimetry.ViewModels;
using Selratia.Ui.Widgets.Colorimetry.Views;
using Selratia.Ui.Widgets.CorrectRecipe.ViewModels;
using Selratia.Ui.Widgets.CorrectRecipe.Views;
using Selratia.Ui.Widgets.Delta.ViewModels;
using Selratia.Ui.Widgets.Delta.Views;
using Selratia.Ui.Widgets.Lightbox.ViewModels;
using Selratia.Ui.Widgets.Lightbox.Views;
using Selratia.Ui.Widgets.NextRecipe.ViewModels;
using Selratia.Ui.Widgets.NextRecipe.Views;
using Selratia.Ui.Widgets.RecipeCorrectionHistory.ViewModels;
using Selratia.Ui.Widgets.RecipeCorrectionHistory.Views;
using Selratia.Ui.Widgets.Shade.ViewModels;
using Selratia.Ui.Widgets.Shade.Views;
using Selratia.Ui.Widgets.SimpleErrorMessage.App;
using Selratia.Ui.Widgets.SpectrumConditions.ViewModels;
using Selratia.Ui.Widgets.SpectrumConditions.Views;
using ObriLin.Core;
using ObriLin.Core.Files;

namespace Selratia.Ui.SingleReports.App
{
    public class ColorQualitySingleReportModule : RamphastosModule
    {
        private readonly IConfigurationManager configurationManager;

        public ColorQualitySingleReportModule(IConfigurationManager configurationManager)
        {
            this.configurationManager = configurationManager;
        }

        /// <summary>
        /// Files and dependent modules are loaded before the view-model-to-view mappings are
        /// registered.
        /// </summary>
        protected override void Configure()
        {
            LoadFiles();
            RegisterDataTemplates();
        }

        /// <summary>
        /// Mixes two mechanisms: Import pulls in whole modules, while AngularJsModules.Add
        /// registers plain AngularJS modules built by static factory methods. The report stylesheet
        /// is loaded last, after all imported modules.
        /// </summary>
        private void LoadFiles()
        {
            Import(new GridModule());
            Import(new Widgets.Common.App.BaseChartModule());
            Import(new BootstrapModule());
            Import(new FontAwesomeModule());
            Import(new GridsterModule());
            Import(new GridAppExtensionModule());
            Import(new ChartModule());
            Import(new MosaicModule());
            AngularJsModules.Add(ColorQualityEditor.App.ColorQualityModule.ColorQualityJsModule());
            AngularJsModules.Add(ColorQualityReportModule());
            Import(new Widgets.ColorQualitySummary.App.ColorQualitySummaryModule());

            Import(new RamDateModule());
            Import(new UtilitiesModule());
            Import(new CustomPropertiesModule());
            Import(new ApplicationInsightsModule(configurationManager));

            Import(new LoadingAnimationModule());
            Import(new SimpleErrorMessageModule());
            Import(new CountUpModule());
            LoadCssFile("Colibri.Ui", "SingleReports/style/singleReport.css");
        }

        /// <summary>
        /// Each registration pairs a view model type with the view that renders it. The three
        /// GenericGridViewModel instantiations, for job sequences, solid recipes and ingredients,
        /// all share GridView, because each closed generic type needs its own registration.
        /// </summary>
        private void RegisterDataTemplates()
        {
            DataTemplateManager.RegisterDataTemplate<GridsterViewModel, GridsterView>();

            DataTemplateManager.RegisterDataTemplate<ColorQualitySingleReportTitleViewModel, ColorQualitySingleReportTitleView>();
            DataTemplateManager.RegisterDataTemplate<ColorQualitySingleReportErrorViewModel, ColorQualitySingleReportErrorView>();
            DataTemplateManager.RegisterDataTemplate<TabMenuViewModel, TabMenuView>();

            DataTemplateManager.RegisterDataTemplate<ColorQualitySingleWidgetViewModel, ColorQualitySingleWidgetView>();
            DataTemplateManager.RegisterDataTemplate<ColorQualityWidgetsViewModel, ColorQualityWidgetsView>();

            DataTemplateManager.RegisterDataTemplate<ColorQualitySingleReportViewModel, ColorQualitySingleReportView>();
            DataTemplateManager.RegisterDataTemplate<GenericGridViewModel<JobSequenceModel>, GridView>();
            DataTemplateManager.RegisterDataTemplate<GenericGridViewModel<SolidRecipe>, GridView>();
            DataTemplateManager.RegisterDataTemplate<ShadeViewModel, SampleShadeView>();
            DataTemplateManager.RegisterDataTemplate<LightboxViewModel, LightboxView>();
            DataTemplateManager.RegisterDataTemplate<NextRecipeViewModel, NextRecipeView>();
            DataTemplateManager.RegisterDataTemplate<GenericGridViewModel<Ingredient>, GridView>();
            DataTemplateManager.RegisterDataTemplate<ReadonlyFormulationViewModel, ReadonlyFormulationView>();
            DataTemplateManager.RegisterDataTemplate<ColorimetryViewModel, ColorimetryView>();
            DataTemplateManager.RegisterDataTemplate<DeltaViewModel, DeltaView>();
            DataTemplateManager.RegisterDataTemplate<RecipeCorrectionHistoryGridViewModel, RecipeCorrectionHistoryGridView>();
            DataTemplateManager.RegisterDataTemplate<EditJobMeasurementRecipeViewModel, EditJobMeasurementRecipeView>();
            DataTemplateManager.RegisterDataTemplate<SpectrumConditionsViewModel, SpectrumConditionsView>();
        }

        /// <summary>
        /// Public and static so the module can be built without an instance; it bundles the report
        /// controller script with the shared document-ready controller under the name
        /// colorQualityReportModule.
        /// </summary>
        public static AngularJsModule ColorQualityReportModule()
        {
            var module = new AngularJsModule("colorQualityReportModule");
            module.AddFile(new JsFile("Colibri.Ui", "SingleReports/js/colorQualityReportController.js"));
            module.AddFile(new JsFile("Colibri.Ui", "Main/js/onDocumentReadyController.js"));
            return module;
        }
    }
}
