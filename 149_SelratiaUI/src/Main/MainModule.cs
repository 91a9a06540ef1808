/*
 * Builds the application's root module: when the framework runs Configure, it sets the viewport
 * meta tag, imports the feature modules, adds the mainApp AngularJS module and pairs each
 * main-window view model with the view that renders it. Some modules are resolved through the
 * injected IObjectFactory so that their own dependencies are supplied by the container, while the
 * rest are constructed directly. The modules resolved through interfaces are cast with as, so an
 * implementation that is not a RamphastosModule reaches Import as null. MainApp is static and
 * assembles, in order, the script files the browser side loads.
 */
using Selratia.Services.Concerns;
using Selratia.Ui.ColorRationalization;
using Selratia.Ui.Evaluation;
using Selratia.Ui.CustomPropertyEditor.App;
using Selratia.Ui.DataAnalytics.App;
using Selratia.Ui.ThicknessDefinitionEditor.App;
using Selratia.Ui.AniloxRollerEditor.App;
using Selratia.Ui.Administration.App;
using Selratia.Ui.BetaTestClient;
using Selratia.Ui.BrandAndDesign;
using Selratia.Ui.ColorHubPackageTool;
using Selratia.Ui.ColorQualityEditor.App;
using Selratia.Ui.ColorQualityReportTemplateEditor.App;
using Selratia.Ui.ConversionTools.Parent.App;
using Selratia.Ui.EditIngredientCombiList;
using Selratia.Ui.EditSubstrateAbsorbency;
using Selratia.Ui.GlobalSettings.App;
using Selratia.Ui.Grid;
using Selratia.Ui.Grid.ViewModels;
using Selratia.Ui.InstrumentDataTransfer.App;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Login;
using Selratia.Ui.Main.ViewModels;
using Selratia.Ui.Measurements.ViewModels;
using Selratia.Ui.Playground.App;
using Selratia.Ui.PriceCalculatorEditor.App;
using Selratia.Ui.ProductionAssessment.App;
using Selratia.Ui.ProductionRecipe.App;
using Selratia.Ui.ProductTemplateEditor;
using Selratia.Ui.Settings.DatabaseSettings.App;
using Selratia.Ui.Settings.UserSettings.Parent.App;
using Selratia.Ui.SingleReports.ViewModels;
using Selratia.Ui.Widgets.CorrectRecipe.App;
using Selratia.Ui.Widgets.EditRecipe.App;
using Selratia.Ui.Widgets.Formulation.App;
using Selratia.Ui.Widgets.Shade.App;
using Selratia.Ui.Widgets.SpectrumConditionsEditor.App;
using Selratia.Ui.Widgets.ThicknessDefinitionSelection.App;
using Selratia.Ui.WebMatching;
using ObriLin.Core;
using ObriLin.Core.DataTemplateManagement;
using ObriLin.Core.Files;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Tuples;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.ImportExport.Parent.ViewModels;
using Selratia.Ui.ImportExport.Parent.Views;
using Selratia.Ui.ProductionAssessment.Views;
using Selratia.Ui.ProductionAssessment.ViewModels;
using Selratia.Domain.Abstractions;

namespace Selratia.Ui.Main
{
    /// <summary>
    /// Root module whose Configure override is the single place in this class where imports, client
    /// scripts and view registrations are wired; the factory it receives is used only inside
    /// Configure.
    /// </summary>
    public class MainModule : RamphastosModule
    {
        /// <summary>
        /// Fixes the layout width at 1920 pixels and disables user zoom, so the web UI is laid out
        /// at one desktop width whatever the device's screen size.
        /// </summary>
        private static readonly MetaTag ViewportMetaTag = new MetaTag("<meta name=\"viewport\" content=\"width=1920, initial-scale=1.0, maximum-scale=1.0, user-scalable=no, minimal-ui\">");
        
        /// <summary>
        /// Resolves modules and services that need constructor dependencies of their own.
        /// </summary>
        private readonly IObjectFactory objectFactory;

        public MainModule(IObjectFactory objectFactory)
        {
            this.objectFactory = objectFactory;
        }

        protected override void Configure()
        {
            AddMetaTag(ViewportMetaTag);
            // Login, library and import/export modules are resolved by interface and cast with as;
            // if the resolved object is not a RamphastosModule, Import receives null instead of
            // throwing at the cast.
            Import(objectFactory.Create<ILoginModule>() as RamphastosModule);
            // Created through the factory rather than with new, so the container supplies this
            // module's constructor dependencies.
            Import(objectFactory.Create<ColorQualityModule>());
            Import(new ColorQualityWizardModule());
            Import(new ConversionModule());
            Import(new CustomPropertyEditorSubModule());
            Import(new ThicknessDefinitionEditorModuleSub());
            Import(new AniloxRollerEditorSubModule());
            Import(new DatabaseDefaultSettingsModule());
            Import(new B01SettingsModule());
            Import(new ProductionAssessmentModule());
            Import(new ProductionRecipeModule());
            Import(new IngredientCombiListModule());
            Import(new EditSubstrateAbsorbencyModule());
            Import(new CorrectionWorkflowSettingsModule());
            Import(new ProductionRecipeSettingsModule());
            Import(new GlobalMaintenanceMessageSettingsModule());
            Import(objectFactory.Create<ILibraryModule>() as RamphastosModule);
            Import(objectFactory.Create<IImportExportModule>() as RamphastosModule);
            // This module is handed the factory itself so it can resolve what it needs later.
            Import(new ProductTemplateEditorModule(objectFactory));
            Import(new ColorRationalizationModule());
            Import(new EditSpectrumConditionsViewModule());
            Import(new DataAnalyticsModule());
            Import(new CxF3SettingsModule());
            Import(new ColibriStartMeasureApp());
            Import(new PlaygroundSubModule());
            Import(new GlobalSettingsModule());
            Import(new UserSettingsModule());
            Import(new PriceCalculatorModule());
            Import(new ColorQualitySettingsModule());
            Import(new CorrectRecipeModule());
            Import(new EditRecipeModule());
            Import(new ThicknessDefinitionSelectionModule());
            Import(new FormulationModule());
            Import(new ShadeModule());
            Import(new ColorQualityReportTemplateWizardModule());
            Import(new BetaTestClientModule());
            Import(new MousetrapModule());
            Import(new ColorHubPackageToolModule());
            Import(new BrandAndDesignModule());
            Import(new WebMatchingModule());
            Import(new EvaluationModule());
            Import(new MosaicMainLayoutModule());
            Import(new MosaicModule());
            Import(new EmptyModule());
            Import(new LogModule());
            Import(new LoadingAnimationModule());
            Import(new MainStyleModule());
            Import(new AngularToastrModule());
            Import(new InitializationModule());
            Import(new AdministrationModule());
            Import(new InstrumentDataTransferModule());
            // The configuration manager is resolved here at configure time and passed straight
            // into the module's constructor.
            Import(new ApplicationInsightsModule(objectFactory.Create<IConfigurationManager>()));

            // The mainApp AngularJS module is added after all imports above; its script list is
            // built by MainApp.
            AngularJsModules.Add(MainApp());

            // Each registration pairs a view-model type with the view class used to render it.
            DataTemplateManager.RegisterDataTemplate<SystemInformationViewModel, Views.SystemInformationView>();
            DataTemplateManager.RegisterDataTemplate<StatusBarViewModel, Views.StatusBarView>();
            DataTemplateManager.RegisterDataTemplate<MainViewModel, Views.MainView>();
            DataTemplateManager.RegisterDataTemplate<DataAnalytics.ViewModels.DashboardViewModel, DataAnalytics.Views.DashboardView>();
            DataTemplateManager.RegisterDataTemplate<ColorQualitySingleReportViewModel, SingleReports.Views.ColorQualitySingleReportView>();
            DataTemplateManager.RegisterDataTemplate<Selratia.Ui.ColorQualityEditor.ViewModels.ColorQualityMainViewModel, Selratia.Ui.ColorQualityEditor.Views.ColorQualityMainView>();
            DataTemplateManager.RegisterDataTemplate<ImportExportViewModel, ImportExportView>();
            DataTemplateManager.RegisterDataTemplate<Selratia.Ui.InstrumentDataTransfer.ViewModels.DataTransferViewModel, Selratia.Ui.InstrumentDataTransfer.Views.DataTransferView>();
            DataTemplateManager.RegisterDataTemplate<Selratia.Ui.InstrumentDataTransfer.ViewModels.DataTransferLibraryViewModel, Selratia.Ui.InstrumentDataTransfer.Views.DataTransferLibraryView>();
            DataTemplateManager.RegisterDataTemplate<Selratia.Ui.InstrumentDataTransfer.ViewModels.DataTransferDeviceViewModel, Selratia.Ui.InstrumentDataTransfer.Views.DataTransferDeviceView>();
            
            DataTemplateManager.RegisterDataTemplate<NavigationBarViewModel, Views.NavigationBarView>();
            DataTemplateManager.RegisterDataTemplate<PasteViewModel, Views.PasteView>();
            DataTemplateManager.RegisterDataTemplate<ChangePasswordViewModel, Views.ChangePasswordView>();
            DataTemplateManager.RegisterDataTemplate<InlineFrameViewModel, Views.InlineFrameView>();
            DataTemplateManager.RegisterDataTemplate<ToastrViewModel, Views.ToastrView>();
            
            //this templates will be used where ever a measurement history element will be shown
            Import(new MeasurementStyleModule());
            // Grid view models holding measurement history entries are rendered with the shared
            // generic grid view.
            DataTemplateManager.RegisterDataTemplate<GenericGridViewModel<MeasurementHistoryModel>, Grid.Views.GridView>();
            DataTemplateManager.RegisterDataTemplate<LocalMeasurementsViewModel, Measurements.Views.MeasurementsView>();
            // Local and web measurement lists share a single view class.
            DataTemplateManager.RegisterDataTemplate<WebMeasurementsViewModel, Measurements.Views.MeasurementsView>();
            DataTemplateManager.RegisterDataTemplate<EditJobMeasurementViewModel, Measurements.Views.EditJobMeasurementView>();
            
            Import(new GridModule());
        }

        /// <summary>
        /// Builds the mainApp AngularJS module from script files in the Selratia.Ui assembly; files
        /// are added in the order listed, with the bootstrap UI and UA parser libraries first, then
        /// the main controllers and directives.
        /// </summary>
        public static AngularJsModule MainApp()
        {
            var module = new AngularJsModule("mainApp");
            module.AddFile(new JsFile("Selratia.Ui", "js/bootstrap/ui-bootstrap-tpls.min.js"));
            module.AddFile(new JsFile("Selratia.Ui", "js/UAParser/ua-parser.min.js"));
            module.AddFile(new JsFile("Selratia.Ui", "Main/js/mainCtrl.js"));
            module.AddFile(new JsFile("Selratia.Ui", "Main/js/onDocumentReadyController.js"));
            module.AddFile(new JsFile("Selratia.Ui", "Main/js/dropdownDirective.js"));
            
            // The toastr library file is added immediately before toastrController.js in the list.
            module.AddFile(new JsFile("Selratia.Ui", "Main/js/angular-toastr.min.js"));
            module.AddFile(new JsFile("Selratia.Ui", "Main/js/toastrController.js"));
            module.AddFile(new JsFile("Selratia.Ui", "Main/js/shortcutController.js"));

            module.AddFile(new JsFile("Selratia.Ui", "Main/js/replaceFromLocaleStorage.js"));
            return module;
        }
    }
}
