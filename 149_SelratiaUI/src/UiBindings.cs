/*
 * Registers the web UI's services, view models, modules, widgets, grid option providers and
 * command types in one dependency-injection container. Register first adds the shared services,
 * then calls RegisterCommandImplementations to scan an assembly for concrete command classes, then
 * maps each command interface to an implementation, and ends by setting the container's
 * AllowOverrides flag. Most command interfaces resolve to the single AlwaysDisabledUiCommand type,
 * while a few production-assessment and recipe commands get real implementations. Two private
 * nested classes back the live-view form factory and the folder-selection service. The container
 * is only changed by calls made inside Register, so the order of steps there is the order in which
 * registrations reach the container.
 */
using Selratia.Domain;
using Selratia.Domain.Commands;
using Selratia.Domain.DataContext.WidgetDataSource;
using Selratia.Domain.Interfaces;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.Interfaces.Ui.Widgets;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Framework.Time;
using Selratia.UI.ApplicationUtils;
using Selratia.Ui.BatchCalculationMonitor;
using Selratia.Ui.BrandAndDesign;
using Selratia.Ui.ColorHubPackageTool;
using Selratia.Ui.ColorQualityEditor.Service;
using Selratia.Ui.ColorQualityReportTemplateEditor.Service;
using Selratia.Ui.Commands;
using Selratia.Ui.ContextMenu;
using Selratia.Ui.ConversionTools.Parent.InitializeHelper;
using Selratia.Ui.Data;
using Selratia.Ui.Evaluation;
using Selratia.Ui.Factory;
using Selratia.Ui.Grid.GridOptionsProviders;
using Selratia.Ui.Hub.Services;
using Selratia.Ui.ImportExport.Parent.App;
using Selratia.Ui.ImportExport.Parent.InitializeHelper;
using Selratia.Ui.InstrumentDataTransfer.Service;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Library;
using Selratia.Ui.Library.Services;
using Selratia.Ui.Library.ViewModels;
using Selratia.Ui.Library.ViewModels.Search;
using Selratia.Ui.LiveEdit;
using Selratia.Ui.Login.App;
using Selratia.Ui.Login.ViewModels;
using Selratia.Ui.Main;
using Selratia.Ui.Main.Services;
using Selratia.Ui.Main.ViewModels;
using Selratia.Ui.ProductionAssessment.Services;
using Selratia.Ui.RamphConfig;
using Selratia.Ui.Settings.DatabaseSettings.ViewModels;
using Selratia.Ui.SingleReports.Services;
using Selratia.Ui.SingleReports.ViewModels;
using Selratia.Ui.Utilities;
using Selratia.Ui.WebMatching;
using Selratia.Ui.Widgets;
using Selratia.Ui.Widgets.CieLab2DChart.ViewModels;
using Selratia.Ui.Widgets.CieLab3DChart.ViewModels;
using Selratia.Ui.Widgets.Colorimetry.ViewModels;
using Selratia.Ui.Widgets.ColorQualitySummary.ViewModels;
using Selratia.Ui.Widgets.CorrectRecipe.ViewModels;
using Selratia.Ui.Widgets.Delta.ViewModels;
using Selratia.Ui.Widgets.GridChart.ViewModels;
using Selratia.Ui.Widgets.Lightbox.ViewModels;
using Selratia.Ui.Widgets.NextRecipe.ViewModels;
using Selratia.Ui.Widgets.RecipeCorrectionHistory.ViewModels;
using Selratia.Ui.Widgets.Shade.ViewModels;
using Selratia.Ui.Widgets.SpectralData.ViewModels;
using Selratia.Ui.Widgets.SpectrumChart.ViewModels;
using Selratia.Ui.Widgets.SpectrumConditions.ViewModels;
using Selratia.Ui.Widgets.Target.ViewModels;
using Selratia.Ui.Widgets.TargetStripComparisonChart.ViewModels;
using Selratia.Ui.Widgets.ToneValueChart.ViewModels;
using Selratia.Ui.Widgets.TrafficLight.ViewModels;
using Selratia.Ui.Widgets.TrendChart.ViewModels;
using System.Linq;

namespace Selratia.Ui;

/// <summary>
/// Binding set for the web UI, built on ColibriDiBindings; it holds no state of its own, and
/// everything it does happens through the container passed to Register.
/// </summary>
public class UiBindings : ColibriDiBindings
{
    /// <summary>
    /// Adds every registration in the order written and sets AllowOverrides only once they are all
    /// in place, so a registration added after the final line runs after that flag has changed.
    /// </summary>
    public override void Register(IContainer container)
    {
        // Shared UI services for the library, color quality, report templates and job targets are
        // registered as singletons.
        container.Register<ILibraryUiService, LibraryUiService>(LifeStyle.Singleton);
        container.Register<IColorQualityUiService, ColorQualityUiService>(LifeStyle.Singleton);
        container.Register<IColorQualityReportTemplateUiService, ColorQualityReportTemplateUiService>(LifeStyle.Singleton);
        // The interface is mapped to FakeColorQualityService as it stands, with the same singleton
        // lifestyle as its neighbours.
        container.Register<IFakeColorQualityService, FakeColorQualityService>(LifeStyle.Singleton);
        container.Register<IJobTargetUiService, JobTargetUiService>(LifeStyle.Singleton);

        container.Register<ILiveEditService, LiveEditService>(LifeStyle.Singleton);
        container.Register<ICustomStylingService, CustomStylingService>(LifeStyle.Singleton);
            
        // Data transfer, averaging view-model provider and recipe editing services, each as a
        // singleton.
        container.Register<IDataTransferService, DataTransferService>(LifeStyle.Singleton);
        container.Register<ITargetOrSubstrateAveragingViewModelProvider, TargetOrSubstrateAveragingViewModelProvider>(LifeStyle.Singleton);
        container.Register<IEditRecipeService, EditRecipeService>(LifeStyle.Singleton);

        // File handling for the UI is served by RamphastosSelratiaUiFileService under the
        // IColibriUiFileService interface.
        container.Register<IColibriUiFileService, RamphastosSelratiaUiFileService>(LifeStyle.Singleton);
        container.Register<IColorQualityUiValidationService, ColorQualityUiValidationService>(LifeStyle.Singleton);
        // The color clipboard uses the Transient lifestyle, unlike the singleton UI clipboard
        // service registered a few lines below, so the two clipboard abstractions do not share a
        // lifestyle.
        container.Register<IColorClipboard, WebColorClipboard>(LifeStyle.Transient);

        // White-label handling and the import/export initialize helper are registered as
        // singletons.
        container.Register<IWhiteLabelService, WhiteLabelService>(LifeStyle.Singleton);
        container.Register<IImportExportInitializeHelper, ImportExportInitializeHelper>(LifeStyle.Singleton);

        container.Register<IConversionInitializeHelper, ConversionInitializeHelper>(LifeStyle.Singleton);

        container.Register<IColibriUiClipboardService, LocalSelratiaUiClipboardService>(LifeStyle.Singleton);
        // The main menu service is the one transient registration in this block of otherwise
        // singleton services.
        container.Register<IMainMenuService, MainMenuService>(LifeStyle.Transient);

        // Main UI, opening, route creation and main routing services share the singleton lifestyle
        // and are registered one after another.
        container.Register<IMainUiService, MainUiService>(LifeStyle.Singleton);
        container.Register<IOpeningService, OpeningService>(LifeStyle.Singleton);
        container.Register<IRouteCreatorUiService, RouteCreatorUiService>(LifeStyle.Singleton);
        container.Register<IMainRoutingService, MainRoutingService>(LifeStyle.Singleton);
        container.Register<IStripComparisonService, StripComparisonService>(LifeStyle.Singleton);
        container.Register<IColorQualityReportWidgetFactory, ColorQualityReportWidgetFactory>(LifeStyle.Singleton);

        // Culture information is provided by a single CultureInfoProvider registration.
        container.Register<ICultureInfoProvider, CultureInfoProvider>(LifeStyle.Singleton);

        // The assembly scan runs after the services above and before the command interface
        // mappings below. The scan registers each concrete command class only under its own type,
        // so a lookup by interface such as ITryLogoutCommand depends on the explicit lines that
        // follow.
        RegisterCommandImplementations(container);

        // Logout is one of the few command interfaces here bound to a dedicated implementation,
        // TryLogoutWebCommand, rather than to AlwaysDisabledUiCommand.
        container.Register<ITryLogoutCommand, TryLogoutWebCommand>(LifeStyle.Transient);
        // From here down to the Melvatia export tool line, every command interface is mapped to
        // the same AlwaysDisabledUiCommand type with the Transient lifestyle. Binding one of these
        // menu commands to a working implementation means changing only its own line; the rest
        // keep AlwaysDisabledUiCommand.
        container.Register<IDispenserMachineConfigCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<IOpenBalanceCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<IResetUserInterfaceCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<IOpenUserAdminCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<IOpenGroupAdminCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<IOpenRoleAdminCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<IOpenDbAdminCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<IEditCostsCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<IEditIngredientVisibilityCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<IEditTintStrengthsCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<IOpenImportExportSettingsCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<IOpenRecipeSearchConfigurationCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<IOpenPrintOptionsCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<IOpenDefaultQcSettingsCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<IOpenDefaultColorMatchSettingsCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<IOpenDefaultStandardSettingsCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        // The external configuration commands for the Talmevia, Dravavo, Lanletix and Ixrano
        // integrations are grouped here and all resolve to AlwaysDisabledUiCommand.
        container.Register<IOpenExternalRecipeConfigurationTalmeviaCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<IOpenExternalQcConfigurationTalmeviaCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<IOpenExternalQcConfigurationDravavoCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<IOpenExternalRecipeConfigurationLanletixCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<IOpenExternalQcConfigurationIxranoCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<IOpenHelpCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<IOpenRegistrationCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<IOpenAboutColibriCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        // Recipe creation, extended search and recipe correction commands are also mapped to
        // AlwaysDisabledUiCommand.
        container.Register<INewRecipeFromDefaultCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<INewRecipeFromTemplateCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<INewRecipeFromTemplateWithSelectionCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<IOpenExtendedSearchCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<IOpenCorrectRecipeCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<INewColorantSetCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<IEditColorantSetCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<INewCalibrationSubstrateCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<IEditCalibrationSubstrateCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<IOpenExternalRecipeTalmeviaCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<IOpenExternalRecipeLanletixCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<INewColorMatchTemplateCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<IEditColorMatchTemplateCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<INewRecipeReportTemplateCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<IEditRecipeReportTemplateCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<INewAdvancedRecipeReportTemplateCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<IEditAdvancedRecipeReportTemplateCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<IOpenBatchRecipeCalculationCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<IOpenBatchRecipeUpdateCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<IOpenBatchCalculationMonitorCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        // Standard and standard-template creation and editing commands, including their report
        // templates, all resolve to AlwaysDisabledUiCommand.
        container.Register<INewStandardCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<INewStandardFromTemplateCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<INewMeasurementCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<IEditStandardCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<INewStandardTemplateCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<IEditStandardTemplateCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<INewStandardReportTemplateCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<IEditStandardReportTemplateCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<INewAdvancedStandardReportTemplateCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<IEditAdvancedStandardReportTemplateCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<IEditCatalogCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<INewSubstrateCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<IEditSubstrateCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        // Tinting, can and dispenser commands resolve to AlwaysDisabledUiCommand as well.
        container.Register<IOpenTintingCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<IOpenManualTintingCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<INewCanCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<IOpenDispenserLabelConfigCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<IOpenDispenserLocalSettingsCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<IOpenCanDefaultsCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<IOpenPriceUserGroupCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<IOpenDispenserSaveSettingsCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<IOpenQcLightCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<INewQcJobFromTemplateCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<IEditQcJobCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<IOpenExternalQcJobCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<INewQcTemplateCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<IEditQcTemplateCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<IOpenExternalQcTalmeviaCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<IOpenExternalQcDravavoCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<INewJobReportTemplateCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<IEditJobReportTemplateCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<INewAdvancedJobReportTemplateCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<IEditAdvancedJobReportTemplateCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<IOpenClassicDataBrowserCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<IOpenGamutViewerCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<IOpenObjectViewerCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        // Each import command for the listed exchange formats, CxF and CxF3 included, is mapped to
        // AlwaysDisabledUiCommand.
        container.Register<IOpenSelveRaImportCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<IOpenLargoMatchImportCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<IOpenLargoRflImportCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<IOpenQtxImportCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<IOpenImportCxFCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<IOpenImportCxF3Command, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<IOpenImatchImportCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<IOpenSpectraMagicImportCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<IOpenFileConversionCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<IOpenExportToolsCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<IOpenProductTemplateCalculationClassicCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<IOpenDispenserMaintenanceCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<IEditCanCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<IEditGroupAccessCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<IOpenMelvatiaExportToolCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        // These three production commands break the pattern and map to their own implementation
        // classes, so production assessment, both the old and the current variant, and production
        // recipes resolve to working command types.
        container.Register<IOpenProductionAssessmentOldCommand, OpenProductionAssessmentOldCommand>(LifeStyle.Transient);
        container.Register<IOpenProductionAssessmentCommand, OpenProductionAssessmentCommand>(LifeStyle.Transient);
        container.Register<IOpenProductionRecipeCommand, OpenProductionRecipeCommand>(LifeStyle.Transient);
        // After the production commands, the open-item commands for recipes, samples, colorant
        // sets, QC jobs, can data and report templates go back to AlwaysDisabledUiCommand.
        container.Register<IOpenRecipeCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<IOpenColormatchTemplateCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<IOpenSampleCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<IOpenColorantSetCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<IOpenQcJobCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<IOpenCanDataCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<IOpenRecipeReportTemplateCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<IOpenStandardReportTemplateCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<IOpenAdvancedStandardReportTemplateCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<IOpenAdvancedJobReportTemplateCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<IOpenAdvancedRecipeReportTemplateCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<IOpenQcReportTemplateCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<IOpenLiveViewWindowCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        // The live-view form factory resolves to the private nested FormFactoryThatDoesNothing,
        // registered as a singleton so one instance serves every request.
        container.Register<ILiveViewFormFactory, FormFactoryThatDoesNothing>(LifeStyle.Singleton);
        // Folder selection resolves to the private nested DummyWindowsFolderSelectionService, also
        // as a singleton.
        container.Register<IWindowsFolderSelectionService, DummyWindowsFolderSelectionService>(LifeStyle.Singleton);
        // These colorant-set import and export commands are registered by concrete type only, so
        // callers must request the class itself rather than an interface.
        container.Register<ExportColorantSetDsToClipboardCommand>(LifeStyle.Transient);
        container.Register<ExportColorantSetDsToFileCommand>(LifeStyle.Transient);
        container.Register<ImportColorantSetDsFromFileCommand>(LifeStyle.Transient);
        // The two master-standard commands that start from a measurement also resolve to
        // AlwaysDisabledUiCommand.
        container.Register<INewMasterStandardFromMeasurementCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        container.Register<INewMasterStandardFromTemplateFromMeasurementCommand, AlwaysDisabledUiCommand>(LifeStyle.Transient);
        // The spectro configuration command is registered by its concrete type, like the
        // colorant-set commands above.
        container.Register<OpenSpectroConfigCommand>(LifeStyle.Transient);
        // File management resolves to NullFileManager as a singleton.
        container.Register<IFileManager, NullFileManager>(LifeStyle.Singleton);

        // From here through the widget block, registrations pass no lifestyle argument, so each
        // one gets whatever default the container's two-type Register overload applies.
        container.Register<MainViewModel, MainViewModel>();
        container.Register<IDisclaimerTextViewModel, DisclaimerTextViewModel>();
        container.Register<ILibrarySearchViewModel, LibrarySearchViewModel>();
        container.Register<ILibraryTitleViewModel, LibraryTitleViewModel>();
        // Each application module, covering library, hub package tool, brand and design, web
        // matching, evaluation and login, is bound to its module class here.
        container.Register<ILibraryModule, LibraryModule>();
        container.Register<IColorHubPackageToolModule, ColorHubPackageToolModule>();
        container.Register<IBrandAndDesignModule, BrandAndDesignModule>();
        container.Register<IWebMatchingModule, WebMatchingModule>();
        container.Register<IEvaluationModule, EvaluationModule>();
        container.Register<ILoginModule, LoginModule>();

        // The import/export module interface resolves to ImportExportModuleSub.
        container.Register<IImportExportModule, ImportExportModuleSub>();
        container.Register<IDataModule, DataModule>();

        // Dashboard widgets are bound by interface to their view-model classes, so code that asks
        // for a widget interface gets the matching view model.
        container.Register<ITrafficLightWidget, TrafficLightViewModel>();
        container.Register<ITargetWidget, TargetWidgetViewModel>();
        container.Register<ISingleTargetWidget, SingleTargetWidgetViewModel>();
        container.Register<ISpectrumChartWidget, SpectrumChartViewModel>();
        // The CIE Lab 2D chart has one general registration plus one per process color (cyan,
        // magenta, yellow and black); the 3D chart block below follows the same five-way pattern.
        container.Register<ICieLab2DChartWidget, CieLab2DChartViewModel>();
        container.Register<ICieLab2DCyanChartWidget, CieLab2DCyanChartViewModel>();
        container.Register<ICieLab2DMagentaChartWidget, CieLab2DMagentaChartViewModel>();
        container.Register<ICieLab2DYellowChartWidget, CieLab2DYellowChartViewModel>();
        container.Register<ICieLab2DBlackChartWidget, CieLab2DBlackChartViewModel>();
        container.Register<ICieLab3DChartWidget, CieLab3DChartViewModel>();
        container.Register<ICieLab3DCyanChartWidget, CieLab3DCyanChartViewModel>();
        container.Register<ICieLab3DMagentaChartWidget, CieLab3DMagentaChartViewModel>();
        container.Register<ICieLab3DYellowChartWidget, CieLab3DYellowChartViewModel>();
        container.Register<ICieLab3DBlackChartWidget, CieLab3DBlackChartViewModel>();
        // The abstract trend-chart interface resolves to the non-numeric view model, while the
        // numeric variant has its own interface on the next line.
        container.Register<IAbstractTrendChartWidget, NonNumericTrendChartViewModel>();
        container.Register<INumericTrendChartWidget, NumericTrendChartViewModel>();
        container.Register<IStripComparisonChartWidget, TargetStripComparisonChartViewModel>();
        container.Register<IToneValueWidget, ToneValueChartViewModel>();
        container.Register<ISpotColorToneValueWidget, SpotColorToneValueChartViewModel>();
        container.Register<IToneSpreadWidget, ToneSpreadChartViewModel>();
        container.Register<ISummaryWidget, ColorQualitySummaryViewModel>();
        // Grid widgets for samples, patches, process colors, gray balance, secondaries,
        // tertiaries, spot colors and substrates each get a separate interface and view model.
        container.Register<IAllSamplesGridWidget, AllSamplesGridWidgetViewModel>();
        container.Register<IAllSamplesSequentialGridWidget, AllSamplesSequentialGridWidgetViewModel>();
        container.Register<ISpectralDataWidget, SpectralDataWidgetViewModel>();
        container.Register<IAllPatchesGridWidget, AllPatchesGridWidgetViewModel>();
        container.Register<IProcessColorsGridWidget, ProcessColorsGridWidgetViewModel>();
        container.Register<IGrayBalanceGridWidget, GrayBalanceGridWidgetViewModel>();
        container.Register<ISecondariesGridWidget, SecondariesGridWidgetViewModel>();
        container.Register<ITertiariesGridWidget, TertiariesGridWidgetViewModel>();
        container.Register<ISpotColorsGridWidget, SpotColorsGridWidgetViewModel>();
        container.Register<ISubstratesGridWidget, SubstratesGridWidgetViewModel>();
        container.Register<ISingleTargetMeasurementTrendChartWidget, SingleTargetMeasurementTrendChartViewModel>();
        container.Register<IColorQualityJobOverviewTrendChartWidget, ColorQualityJobOverviewTrendChartViewModel>();
        container.Register<IEditJobMeasurementRecipeWidget, EditJobMeasurementRecipeViewModel>();
        container.Register<IRecipeCorrectionHistoryGrid, RecipeCorrectionHistoryGridViewModel>();
        container.Register<IShadeWidget, ShadeViewModel>();
        container.Register<ILightboxWidget, LightboxViewModel>();
        container.Register<IColorimetryWidget, ColorimetryViewModel>();
        container.Register<ISpectrumConditionsWidget, SpectrumConditionsViewModel>();
        container.Register<IDeltaWidget, DeltaViewModel>();
        container.Register<INextRecipeWidget, NextRecipeViewModel>();

        // The library folder load manager and the connection-management view model keep the
        // container's default lifestyle; connection management uses
        // ManageConnectionsDummyViewModel.
        container.Register<ILibraryFolderLoadManager, LibraryFolderLoadManager>();
        container.Register<IManageConnectionsViewModel, ManageConnectionsDummyViewModel>();
        // Privacy statement and disclaimer view models are registered as transient, the disclaimer
        // by concrete type.
        container.Register<PrivacyStatementViewModel>(LifeStyle.Transient);
        container.Register<DisclaimerViewModel>(LifeStyle.Transient);
        container.Register<IPrivacyStatementTextViewModel, PrivacyStatementTextViewModel>(LifeStyle.Transient);
        // Login view-model parameters use the web-specific WebLogginViewModelModuleBindingsParams
        // type.
        container.Register<ILogginViewModelModuleBindingsParams, WebLogginViewModelModuleBindingsParams>(LifeStyle.Transient);
        // The session id generator and the PDF single-report service are singletons.
        container.Register<IColibriSessionIdGenerator, ColibriSessionIdGenerator>(LifeStyle.Singleton);
        container.Register<IPdfColorQualitySingleReportService, WebPdfColorQualitySingleReportService>(LifeStyle.Singleton);

        // Grid option providers are registered by concrete type as singletons, so code that needs
        // one resolves the provider class directly; none of them is registered under an interface
        // here.
        container.Register<FilterOptionFactory>(LifeStyle.Singleton);
        container.Register<ColibriUserWithDefaultGroupsUiModelGridOptionsProvider>(LifeStyle.Singleton);
        container.Register<AniloxRollerGridOptionsProvider>(LifeStyle.Singleton);
        container.Register<JobRecipeIngredientUiModelGridOptionsProvider>(LifeStyle.Singleton);
        container.Register<MeasurementsComparisonGridOptionsProvider>(LifeStyle.Singleton);
        container.Register<MeasurementAverageGridOptionsProvider>(LifeStyle.Singleton);
        container.Register<ColorRationalizationReportItemGridOptionsProvider>(LifeStyle.Singleton);
        container.Register<IngredientCombiListGridOptionsProvider>(LifeStyle.Singleton);
        // GridOptionProviderFactory is registered in the middle of the provider list with the same
        // singleton lifestyle.
        container.Register<GridOptionProviderFactory>(LifeStyle.Singleton);
        container.Register<DatabaseConnectionModelGridOptionsProvider>(LifeStyle.Singleton);
        container.Register<MeasurementHistoryModelGridOptionsProvider>(LifeStyle.Singleton);
        container.Register<RecipeIngredientUiModelGridOptionsProvider>(LifeStyle.Singleton);
        container.Register<CombinatoricsParametersIngredientGridOptionsProvider>(LifeStyle.Singleton);
        container.Register<ThicknessDefinitionGridOptionsProvider>(LifeStyle.Singleton);
        container.Register<JobRecipeAdditionalIngredientUiModelGridOptionsProvider>(LifeStyle.Singleton);
        container.Register<ColorantSetIngredientGridOptionsProvider>(LifeStyle.Singleton);
        container.Register<AbsorbencyDefinitionUiModelGridOptionsProvider>(LifeStyle.Singleton);
        container.Register<ResultGridOptionsProvider>(LifeStyle.Singleton);
        container.Register<CatalogGridOptionsProvider>(LifeStyle.Singleton);
        container.Register<AbstractSampleGridOptionsProvider>(LifeStyle.Singleton);
        container.Register<SampleGridOptionsProvider>(LifeStyle.Singleton);
        container.Register<StandardGridOptionsProvider>(LifeStyle.Singleton);
        container.Register<StandardTemplateGridOptionsProvider>(LifeStyle.Singleton);
        container.Register<ReportSettingsGridOptionsProvider>(LifeStyle.Singleton);
        container.Register<ProductTemplateGridOptionsProvider>(LifeStyle.Singleton);
        container.Register<ProductionDataModelGridOptionsProvider>(LifeStyle.Singleton);
        container.Register<LibraryRecipeGridOptionsProvider>(LifeStyle.Singleton);
        container.Register<LibraryStandardGridOptionsProvider>(LifeStyle.Singleton);
        container.Register<LibraryCatalogGridOptionsProvider>(LifeStyle.Singleton);
        container.Register<LibraryColorQualityGridOptionsProvider>(LifeStyle.Singleton);
        container.Register<LibraryQcJobGridOptionsProvider>(LifeStyle.Singleton);
        container.Register<JobGridOptionsProvider>(LifeStyle.Singleton);
        container.Register<JobTemplateGridOptionsProvider>(LifeStyle.Singleton);
        container.Register<ColorantSetGridOptionsProvider>(LifeStyle.Singleton);
        container.Register<ColorQualityGridOptionsProvider>(LifeStyle.Singleton);
        container.Register<CanDataGridOptionsProvider>(LifeStyle.Singleton);
        container.Register<BrandGridOptionsProvider>(LifeStyle.Singleton);
        container.Register<SubstrateGridOptionsProvider>(LifeStyle.Singleton);
        container.Register<SearchResultGridOptionsProvider>(LifeStyle.Singleton);
        container.Register<ResultSolidRecipePreviewModelGridOptionsProvider>(LifeStyle.Singleton);
        container.Register<SolidRecipeGridOptionsProvider>(LifeStyle.Singleton);
        container.Register<JobSequenceModelGridOptionsProvider>(LifeStyle.Singleton);
        container.Register<JobMeasurementGridOptionsProvider>(LifeStyle.Singleton);
        container.Register<JobRecipeIngredientGridOptionsProvider>(LifeStyle.Singleton);
        container.Register<ColorQualityReportTemplateGridOptionsProvider>(LifeStyle.Singleton);
        container.Register<ProductionDataForPreviewGridOptionsProvider>(LifeStyle.Singleton);
        container.Register<SkuStandardUiModelGridOptionsProvider>(LifeStyle.Singleton);
        container.Register<SkuColorQualityTemplateUiModelGridOptionsProvider>(LifeStyle.Singleton);
        // Hub push, recipe assignment, product guessing and collection selection services are
        // registered by concrete type as singletons.
        container.Register<PushStandardUiService>(LifeStyle.Singleton);
        container.Register<PushRecipeToColorHubUiService>(LifeStyle.Singleton);
        container.Register<PushAndAssignRecipeUiService>(LifeStyle.Singleton);
        container.Register<HubProductGuessingUiService>(LifeStyle.Singleton);
        container.Register<SelectCollectionUiService>(LifeStyle.Singleton);
        // User shortcut settings are reached through their interface, unlike the concrete-type hub
        // services just above.
        container.Register<IUserShortcutSettingsUiService, UserShortcutSettingsUiService>(LifeStyle.Singleton);
        // Time access goes through IDateTime, backed by DateTimeAdapter as a singleton.
        container.Register<IDateTime, DateTimeAdapter>(LifeStyle.Singleton);
        container.Register<BatchCalculationMonitorWindowModelFactory>(LifeStyle.Singleton);

        // The classic UI abstraction resolves to DummyColibriClassicUi.
        container.Register<IColibriClassicUi, DummyColibriClassicUi>(LifeStyle.Singleton);
        // Editing color quality as a recipe maps its interface to EditColorQualityAsRecipeCommand.
        // The scan at the start of command registration uses this interface's assembly as the one
        // it searches.
        container.Register<IEditColorQualityAsRecipeCommand, EditColorQualityAsRecipeCommand>(LifeStyle.Transient);
        // HubProductGuessingUiService is registered a second time, here under
        // IHubProductGuessingService; the earlier registration was by concrete type.
        container.Register<IHubProductGuessingService, HubProductGuessingUiService>(LifeStyle.Singleton);
        container.Register<IAbstractSampleConverter, AbstractSampleConverter>(LifeStyle.Singleton);
        container.Register<SingleMeasurementConverter>(LifeStyle.Singleton);
        container.Register<CxF3SettingsBaseViewModel>(LifeStyle.Singleton);
        // This command class is registered with the Singleton lifestyle, unlike the other commands
        // in this method, which use Transient.
        container.Register<OpenProductTemplateCalculationCommand>(LifeStyle.Singleton);
        // The measurement history keeper is a singleton, and the quick correction job command that
        // follows is transient.
        container.Register<IMeasurementHistoryKeeper, MeasurementHistoryKeeper>(LifeStyle.Singleton);
        container.Register<IQuickColorQualityCorrectionJobCommand, QuickColorQualityCorrectionJobCommand>(LifeStyle.Transient);

        // The solid recipe drop-down factory and the web font family service close the explicit
        // registrations.
        container.Register<SolidRecipeSelectionDropDownUiElementFactory>(LifeStyle.Singleton);
        container.Register<IColibriFontFamilyService, ColibriFontFamilyServiceForWeb>(LifeStyle.Singleton);

        // This flag is set only after every registration made by this method, including those from
        // the command scan.
        container.AllowOverrides = true;
    }

    /// <summary>
    /// Registers each public, concrete command class from one assembly under its own type with the
    /// Transient lifestyle. The assembly is the one that defines IEditColorQualityAsRecipeCommand,
    /// and nothing is registered under an interface.
    /// </summary>
    private void RegisterCommandImplementations(IContainer container)
    {
        // ExportedTypes lists only the assembly's public types, so internal command classes are
        // never picked up. The Where clause keeps only those assignable to ICommand.
        foreach (System.Type type in typeof(IEditColorQualityAsRecipeCommand).Assembly.ExportedTypes.ToArray().Where(t => t.IsAssignableTo(typeof(ICommand))))
        {
            // Interfaces and abstract classes cannot be constructed, so they are skipped. For
            // example, an abstract base command is passed over, while a public concrete subclass
            // of it is registered.
            if (!type.IsAbstract && !type.IsInterface && type.IsAssignableTo(typeof(ICommand)))
            {
                // Service type and implementation type are the same, so the class is resolved only
                // by asking for that exact type.
                container.Register(type, type, LifeStyle.Transient);
            }
        }
    }

    /// <summary>
    /// Backs ILiveViewFormFactory through the singleton registration in Register; because it is
    /// private, it is reached only through that interface.
    /// </summary>
    private class FormFactoryThatDoesNothing : ILiveViewFormFactory
    {
        public IColibriForm GetLiveViewFormInstance()
        {
            throw new System.NotImplementedException();
        }

        public void CloseCurrentLiveViewForm()
        {
            throw new System.NotImplementedException();
        }
    }


    /// <summary>
    /// Backs IWindowsFolderSelectionService through the singleton registration in Register.
    /// </summary>
    private class DummyWindowsFolderSelectionService : IWindowsFolderSelectionService
    {
        /// <summary>
        /// Returns an empty string without showing any dialog, so every caller receives that same
        /// value.
        /// </summary>
        public string ShowDialogAndGetSelectedFolderPath()
        {
            return "";
        }
    }
}
