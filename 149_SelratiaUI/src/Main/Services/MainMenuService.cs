/*
 * Builds the application's main menu as a tree of branches, groups and items, and runs main-menu
 * and open-entity commands chosen by type. The constructor receives every menu command as a
 * dependency and stores it in a readonly field. CreateMenu then asks one private helper per
 * top-level branch for its groups, and each helper wraps the stored command objects in MenuItem
 * nodes. Branch titles are passed as delegates: module branches get their names from the
 * white-label service, and the others use localized literals. Objects are created through the
 * injected factory in two places: while the language submenu is built, and each time the account
 * title delegate runs.
 */
#nullable disable
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.AppState;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.Tuples;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Commands;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Main.Models;
using MenuItem = Selratia.Ui.Main.Models.MenuItem;

namespace Selratia.Ui.Main.Services;

/// <summary>
/// Implements IMainMenuService. Every field is readonly and set only in the constructor. Where the
/// constructor assigns a field more than once, the last assignment decides its value. Each
/// CreateMenu call builds new menu nodes, but the command objects inside them are the same injected
/// instances every time. Any state a command keeps is therefore shared across all menus this
/// service builds. The language commands are the one exception, because they are created during
/// each build.
/// </summary>
public class MainMenuService : IMainMenuService
{
    /// <summary>
    /// Supplies the display names of the module branches. Each module branch passes a delegate that
    /// calls ModuleName with its ColibriModule value. The title therefore comes from this service,
    /// while the branch's Name key stays the fixed ColibriModule name.
    /// </summary>
    private readonly IWhiteLabelService whiteLabelService;
    /// <summary>
    /// Shown as the last entry of the My Account group. It is built with positional arguments
    /// instead of the named ones used elsewhere, so the meaning of its false, null and true depends
    /// on the MenuItem constructor's parameter order.
    /// </summary>
    private readonly ITryLogoutCommand tryLogoutCommand;
    /// <summary>
    /// This command and the two delete-default-template commands declared next appear only inside
    /// the Test branch of the My Account menu. The playground entry is marked for Lite there, and
    /// the two delete entries are explicitly not marked.
    /// </summary>
    private readonly PlaygroundCommand playgroundCommand;
    private readonly DeleteColorQualityDefaultReportTemplateCommand deleteColorQualityDefaultReportTemplateCommand;
    private readonly DeleteColorQualityDefaultTemplateCommand deleteColorQualityDefaultTemplateCommand;
    /// <summary>
    /// This command and the balance command declared next form the first group of the
    /// Administration menu. SettingsMenuSubItems concatenates its sections in a fixed order and
    /// puts this hardware section first.
    /// </summary>
    private readonly IDispenserMachineConfigCommand dispenserMachineConfigCommand;
    private readonly IOpenBalanceCommand openBalanceCommand;
    private readonly ChangePasswordCommand changePasswordCommand;
    private readonly ChangeDefaultGroupCommand changeDefaultGroupCommand;
    private readonly IResetUserInterfaceCommand resetUserInterfaceCommand;
    private readonly IOpenUserAdminCommand openUserAdminCommand;
    private readonly IOpenGroupAdminCommand openGroupAdminCommand;
    /// <summary>
    /// The constructor takes two IOpenRoleAdminCommand parameters and assigns both to this field in
    /// turn. The field ends up holding the one passed as openRoleAdminCommand1, and that is the
    /// instance shown under User Management and Permissions.
    /// </summary>
    private readonly IOpenRoleAdminCommand openRoleAdminCommand;
    private readonly IOpenDbAdminCommand openDbAdminCommand;
    private readonly IEditCostsCommand editCostsCommand;
    private readonly IEditIngredientVisibilityCommand editIngredientVisibilityCommand;
    private readonly IEditTintStrengthsCommand editTintStrengthsCommand;
    /// <summary>
    /// The only item in the main Administration settings group that is marked for Lite. It follows
    /// the User Management and Defaults branches in that group.
    /// </summary>
    private readonly GlobalSettingsCommand globalSettingsCommand;
    private readonly OpenUserSettingsCommand openUserSettingsCommand;
    private readonly EditDefaultGroupSettingsCommand editDefaultGroupSettingsCommand;
    /// <summary>
    /// Price calculation and dealer margins are the last two entries of the recipe settings group
    /// in Administration, and both are marked for Lite. The three edit commands before them in that
    /// group take the MenuItem default.
    /// </summary>
    private readonly PriceCalculationCommand priceCalculationCommand;
    private readonly DealerMarginsCommand dealerMarginsCommand;
    private readonly IOpenImportExportSettingsCommand openImportExportSettingsCommand;
    private readonly IOpenRecipeSearchConfigurationCommand openRecipeSearchConfigurationCommand;
    private readonly IOpenPrintOptionsCommand openPrintOptionsCommand;
    private readonly IOpenDefaultQcSettingsCommand openDefaultQcSettingsCommand;
    private readonly IOpenDefaultColorMatchSettingsCommand openDefaultColorMatchSettingsCommand;
    private readonly IOpenDefaultStandardSettingsCommand openDefaultStandardSettingsCommand;
    /// <summary>
    /// The five external configuration commands declared from here on appear only in the External
    /// branch, which is the last section of the Administration menu. They are listed there in the
    /// same order as they are declared here.
    /// </summary>
    private readonly IOpenExternalRecipeConfigurationTalmeviaCommand openExternalRecipeConfigurationTalmeviaCommand;
    private readonly IOpenExternalQcConfigurationTalmeviaCommand openExternalQcConfigurationTalmeviaCommand;
    private readonly IOpenExternalQcConfigurationDravavoCommand openExternalQcConfigurationDravavoCommand;
    private readonly IOpenExternalRecipeConfigurationLanletixCommand openExternalRecipeConfigurationLanletixCommand;
    private readonly IOpenExternalQcConfigurationIxranoCommand openExternalQcConfigurationIxranoCommand;
    /// <summary>
    /// Shown second in the first Help group with the f1 shortcut, between additional information
    /// and registration.
    /// </summary>
    private readonly IOpenHelpCommand openHelpCommand;
    private readonly OpenAdditionalInformationCommand openAdditionalInformationCommand;
    private readonly OpenThirdPartyLicensesCommand openThirdPartyLicensesCommand;
    private readonly IOpenRegistrationCommand openRegistrationCommand;
    private readonly IOpenAboutColibriCommand openAboutColibriCommand;
    private readonly OpenEvaluationDashboardCommand openEvaluationDashboardCommand;
    private readonly OpenEvaluationJobsCommand openEvaluationJobsCommand;
    private readonly OpenEvaluationTemplateManagerCommand openEvaluationTemplateManagerCommand;
    /// <summary>
    /// The recipe commands from here through the correct-recipe command make up the first
    /// ColorMatch group, and each has a shortcut there. New from default uses ctrl+shift+n, new
    /// from template with selection uses ctrl+n, extended search uses f3, and correct recipe uses
    /// ctrl+r.
    /// </summary>
    private readonly INewRecipeFromDefaultCommand newRecipeFromDefaultCommand;
    private readonly INewRecipeFromTemplateWithSelectionCommand newRecipeFromTemplateWithSelectionCommand;
    private readonly IOpenExtendedSearchCommand openExtendedSearchCommand;
    private readonly IOpenCorrectRecipeCommand openCorrectRecipeCommand;
    private readonly INewColorantSetCommand newColorantSetCommand;
    private readonly IEditColorantSetCommand editColorantSetCommand;
    private readonly INewCalibrationSubstrateCommand newCalibrationSubstrateCommand;
    private readonly IEditCalibrationSubstrateCommand editCalibrationSubstrateCommand;
    private readonly IOpenExternalRecipeTalmeviaCommand openExternalRecipeTalmeviaCommand;
    private readonly IOpenExternalRecipeLanletixCommand openExternalRecipeLanletixCommand;
    private readonly INewColorMatchTemplateCommand newColorMatchTemplateCommand;
    private readonly IEditColorMatchTemplateCommand editColorMatchTemplateCommand;
    private readonly NewProductTemplateCommand newProductTemplateCommand;
    private readonly EditProductTemplateCommand editProductTemplateCommand;
    private readonly INewRecipeReportTemplateCommand newRecipeReportTemplateCommand;
    private readonly IEditRecipeReportTemplateCommand editRecipeReportTemplateCommand;
    private readonly INewAdvancedRecipeReportTemplateCommand newAdvancedRecipeReportTemplateCommand;
    private readonly IEditAdvancedRecipeReportTemplateCommand editAdvancedRecipeReportTemplateCommand;
    /// <summary>
    /// The calculation and update commands are shown in the nested BatchCalculation branch of
    /// ColorMatch. The monitor command declared just after them sits in the product template group
    /// of the same menu instead.
    /// </summary>
    private readonly IOpenBatchRecipeCalculationCommand openBatchRecipeCalculationCommand;
    private readonly IOpenBatchRecipeUpdateCommand openBatchRecipeUpdateCommand;
    private readonly IOpenBatchCalculationMonitorCommand openBatchCalculationMonitorCommand;
    private readonly OpenBetaTestClientCommand openBetaTestClientCommand;
    /// <summary>
    /// Both production assessment commands appear in the first ColorQualityAndCorrect group. This
    /// one uses ctrl+shift+c, and the one declared next uses ctrl+shift+alt+c, so the two shortcuts
    /// differ only by the alt key.
    /// </summary>
    private readonly IOpenProductionAssessmentOldCommand openProductionAssessmentOldCommand;
    private readonly OpenProductionAssessmentCommand openProductionAssessmentCommand;
    private readonly IOpenProductionRecipeCommand openProductionRecipeCommand;
    private readonly CalculateProductTemplateCommand calculateProductTemplateCommand;
    private readonly INewStandardCommand newStandardCommand;
    private readonly INewStandardFromTemplateCommand newStandardFromTemplateCommand;
    private readonly INewMeasurementCommand newMeasurementCommand;
    private readonly IEditStandardCommand editStandardCommand;
    private readonly INewStandardTemplateCommand newStandardTemplateCommand;
    private readonly IEditStandardTemplateCommand editStandardTemplateCommand;
    private readonly INewStandardReportTemplateCommand newStandardReportTemplateCommand;
    private readonly IEditStandardReportTemplateCommand editStandardReportTemplateCommand;
    private readonly INewAdvancedStandardReportTemplateCommand newAdvancedStandardReportTemplateCommand;
    private readonly IEditAdvancedStandardReportTemplateCommand editAdvancedStandardReportTemplateCommand;
    /// <summary>
    /// Shown alone in its own ColorSpec group, between the Reporting branch and the substrate
    /// commands.
    /// </summary>
    private readonly IEditCatalogCommand editCatalogCommand;
    private readonly INewSubstrateCommand newSubstrateCommand;
    private readonly IEditSubstrateCommand editSubstrateCommand;
    private readonly OpenColorRationalizationCommand openColorRationalizationCommand;
    private readonly IOpenTintingCommand openTintingCommand;
    private readonly IOpenManualTintingCommand openManualTintingCommand;
    private readonly IOpenDispenserMaintenanceCommand openDispenserMaintenanceCommand;
    private readonly INewCanCommand newCanCommand;
    private readonly IEditCanCommand editCanCommand;
    private readonly IOpenDispenserLabelConfigCommand openDispenserLabelConfigCommand;
    private readonly IOpenDispenserLocalSettingsCommand openDispenserLocalSettingsCommand;
    private readonly IOpenCanDefaultsCommand openCanDefaultsCommand;
    private readonly IOpenPriceUserGroupCommand openPriceUserGroupCommand;
    private readonly IOpenDispenserSaveSettingsCommand openDispenserSaveSettingsCommand;
    /// <summary>
    /// First entry of the ColorQuality menu with ctrl+shift+q. The from-template job command that
    /// follows uses ctrl+q.
    /// </summary>
    private readonly IOpenQcLightCommand openQcLightCommand;
    private readonly INewQcJobFromTemplateCommand newQcJobFromTemplateCommand;
    private readonly IEditQcJobCommand editQcJobCommand;
    private readonly IOpenExternalQcJobCommand openExternalQcJobCommand;
    private readonly INewQcTemplateCommand newQcTemplateCommand;
    private readonly IEditQcTemplateCommand editQcTemplateCommand;
    private readonly IOpenExternalQcTalmeviaCommand openExternalQcTalmeviaCommand;
    private readonly IOpenExternalQcDravavoCommand openExternalQcDravavoCommand;
    private readonly INewJobReportTemplateCommand newJobReportTemplateCommand;
    private readonly IEditJobReportTemplateCommand editJobReportTemplateCommand;
    private readonly INewAdvancedJobReportTemplateCommand newAdvancedJobReportTemplateCommand;
    private readonly IEditAdvancedJobReportTemplateCommand editAdvancedJobReportTemplateCommand;
    /// <summary>
    /// The color quality commands declared from here through the select-and-repeat command fill the
    /// last three ColorQuality groups. The job group shows from-recipe before from-standard, which
    /// is the reverse of their declaration order. The template pair and the report template pair
    /// each get a group of their own.
    /// </summary>
    private readonly NewColorQualityCommand newColorQualityCommand;
    private readonly NewColorQualityFromTemplateWithSelectionCommand newColorQualityFromTemplateWithSelectionCommand;
    private readonly NewColorQualityFromStandardCommand newColorQualityFromStandardCommand;
    private readonly NewColorQualityFromRecipeWithSelectionCommand newColorQualityFromRecipeWithSelectionCommand;
    private readonly EditColorQualityCommand editColorQualityCommand;
    private readonly NewColorQualityTemplateCommand newColorQualityTemplateCommand;
    private readonly EditColorQualityTemplateCommand editColorQualityTemplateCommand;
    private readonly NewColorQualityReportTemplateCommand newColorQualityReportTemplateCommand;
    private readonly EditColorQualityReportTemplateCommand editColorQualityReportTemplateCommand;
    private readonly SelectColorQualityAndRepeatCommand selectColorQualityAndRepeatCommand;
    /// <summary>
    /// First item of the Tools menu, marked for Lite, with ctrl+l.
    /// </summary>
    private readonly OpenLibraryCommand openLibraryCommand;
    private readonly OpenColorHubCommand openColorHubCommand;
    /// <summary>
    /// The seven ink match commands declared from here on are split over two ColorMatch groups, all
    /// marked for Lite. The first group holds tickets, new ticket, ticket templates and leftovers.
    /// The second holds the three calibration commands.
    /// </summary>
    private readonly OpenInkMatchTicketCommand openInkMatchTicketCommand;
    private readonly OpenInkMatchTicketTemplateCommand openInkMatchTicketTemplateCommand;
    private readonly NewInkMatchTicketCommand newInkMatchTicketCommand;
    private readonly OpenInkMatchLeftoverCommand openInkMatchLeftoverCommand;
    private readonly OpenInkMatchCalibrationTemplatesCommand openInkMatchCalibrationTemplatesCommand;
    private readonly OpenInkMatchSubstrateCalibrationCommand openInkMatchSubstrateCalibrationCommand;
    private readonly OpenInkMatchFilmThicknessCalibrationCommand openInkMatchFilmThicknessCalibrationCommand;
    /// <summary>
    /// This command and the colorant set manager declared next form the last ColorMatch group, and
    /// both are marked for Lite.
    /// </summary>
    private readonly OpenIngredientManagerCommand openIngredientManagerCommand;
    private readonly OpenColorantSetManagerCommand openColorantSetManagerCommand;
    private readonly CreateBrandAndDesignCommand createBrandAndDesignCommand;
    private readonly IOpenClassicDataBrowserCommand openClassicDataBrowserCommand;
    /// <summary>
    /// The gamut and object viewers share the second Tools group.
    /// </summary>
    private readonly IOpenGamutViewerCommand openGamutViewerCommand;
    private readonly IOpenObjectViewerCommand openObjectViewerCommand;
    private readonly IOpenSelveRaImportCommand openSelveRaImportCommand;
    /// <summary>
    /// Holds the second of the two IOpenLargoMatchImportCommand constructor parameters. The
    /// constructor assigns this field twice, and the second assignment replaces the first.
    /// </summary>
    private readonly IOpenLargoMatchImportCommand openLargoMatchImportCommand;
    private readonly IOpenLargoRflImportCommand openLargoRflImportCommand;
    private readonly IOpenQtxImportCommand openQtxImportCommand;
    private readonly IOpenImportCxFCommand openImportCxFCommand;
    private readonly IOpenImportCxF3Command openImportCxF3Command;
    /// <summary>
    /// The constructor assigns this field from three parameters of the same interface in a row, so
    /// it keeps the one named openImatchImportCommand2. That instance is the Imatch entry of the
    /// ImportTools branch.
    /// </summary>
    private readonly IOpenImatchImportCommand openImatchImportCommand;
    private readonly IOpenSpectraMagicImportCommand openSpectraMagicImportCommand;
    private readonly IOpenFileConversionCommand openFileConversionCommand;
    private readonly IOpenExportToolsCommand openExportToolsCommand;
    /// <summary>
    /// Marked for Lite in the mixed third Tools group, after the export entries and before
    /// conversion tools.
    /// </summary>
    private readonly OpenImportExportCommand openImportExportCommand;
    private readonly OpenConversionToolsCommand openConversionToolsCommand;
    /// <summary>
    /// The analytics report entry is marked for Lite, and the dashboard entry takes the MenuItem
    /// default.
    /// </summary>
    private readonly OpenDataAnalyticsReportCommand openDataAnalyticsReportCommand;
    private readonly OpenDataAnalyticsDashboardCommand openDataAnalyticsDashboardCommand;
    /// <summary>
    /// Assigned twice in the constructor from the same parameter, so it always holds that
    /// parameter. The command is the third item of the first Tools group and is marked for Lite.
    /// </summary>
    private readonly InstrumentDataTransferToolsCommand instrumentDataTransferToolsCommand;
    private readonly IOpenMelvatiaExportToolCommand openMelvatiaExportToolCommand;
    /// <summary>
    /// Used for the account title delegate, which resolves IUserState, and for the language
    /// submenu, which resolves IColibriClaimsPrincipalProvider and ChangeLanguageCommand. The two
    /// Execute methods do not use it and go through ServiceLocator.ObjectFactory instead.
    /// </summary>
    private readonly Selratia.Framework.DependencyInjection.IObjectFactory objectFactory;

    /// <summary>
    /// Receives every menu command as a dependency. The order of the parameters differs from both
    /// the field order and the assignment order. Adding a command therefore takes a parameter, a
    /// field, an assignment and a MenuItem in one of the helpers, matched by name and not by
    /// position.
    /// </summary>
    public MainMenuService(IWhiteLabelService whiteLabelService,
                           ITryLogoutCommand tryLogoutCommand,
                           IDispenserMachineConfigCommand dispenserMachineConfigCommand,
                           IOpenBalanceCommand openBalanceCommand,
                           ChangePasswordCommand changePasswordCommand,
                           ChangeDefaultGroupCommand changeDefaultGroupCommand,
                           IResetUserInterfaceCommand resetUserInterfaceCommand,
                           IOpenUserAdminCommand openUserAdminCommand,
                           IOpenGroupAdminCommand openGroupAdminCommand,
                           IOpenRoleAdminCommand openRoleAdminCommand,
                           IOpenRoleAdminCommand openRoleAdminCommand1,
                           IEditCostsCommand editCostsCommand,
                           IEditTintStrengthsCommand editTintStrengthsCommand,
                           GlobalSettingsCommand globalSettingsCommand,
                           IOpenImportExportSettingsCommand openImportExportSettingsCommand,
                           IOpenRecipeSearchConfigurationCommand openRecipeSearchConfigurationCommand,
                           IOpenPrintOptionsCommand openPrintOptionsCommand,
                           IOpenDefaultQcSettingsCommand openDefaultQcSettingsCommand,
                           IOpenDefaultColorMatchSettingsCommand openDefaultColorMatchSettingsCommand,
                           IOpenDefaultStandardSettingsCommand openDefaultStandardSettingsCommand,
                           IOpenExternalRecipeConfigurationTalmeviaCommand openExternalRecipeConfigurationTalmeviaCommand,
                           IOpenExternalQcConfigurationTalmeviaCommand openExternalQcConfigurationTalmeviaCommand,
                           IOpenExternalQcConfigurationDravavoCommand openExternalQcConfigurationDravavoCommand,
                           IOpenExternalRecipeConfigurationLanletixCommand openExternalRecipeConfigurationLanletixCommand,
                           IOpenExternalQcConfigurationIxranoCommand openExternalQcConfigurationIxranoCommand,
                           IOpenHelpCommand openHelpCommand,
                           IOpenRegistrationCommand openRegistrationCommand,
                           IOpenAboutColibriCommand openAboutColibriCommand,
                           INewRecipeFromDefaultCommand newRecipeFromDefaultCommand,
                           INewRecipeFromTemplateWithSelectionCommand newRecipeFromTemplateWithSelectionCommand,
                           IOpenExtendedSearchCommand openExtendedSearchCommand,
                           IOpenCorrectRecipeCommand openCorrectRecipeCommand,
                           INewColorantSetCommand newColorantSetCommand,
                           IEditColorantSetCommand editColorantSetCommand,
                           INewCalibrationSubstrateCommand newCalibrationSubstrateCommand,
                           IEditCalibrationSubstrateCommand editCalibrationSubstrateCommand,
                           IOpenExternalRecipeTalmeviaCommand openExternalRecipeTalmeviaCommand,
                           IOpenExternalRecipeLanletixCommand openExternalRecipeLanletixCommand,
                           INewColorMatchTemplateCommand newColorMatchTemplateCommand,
                           IEditColorMatchTemplateCommand editColorMatchTemplateCommand,
                           NewProductTemplateCommand newProductTemplateCommand,
                           EditProductTemplateCommand editProductTemplateCommand,
                           INewRecipeReportTemplateCommand newRecipeReportTemplateCommand,
                           IEditRecipeReportTemplateCommand editRecipeReportTemplateCommand,
                           INewAdvancedRecipeReportTemplateCommand newAdvancedRecipeReportTemplateCommand,
                           IEditAdvancedRecipeReportTemplateCommand editAdvancedRecipeReportTemplateCommand,
                           IOpenBatchRecipeCalculationCommand openBatchRecipeCalculationCommand,
                           IOpenBatchRecipeUpdateCommand openBatchRecipeUpdateCommand,
                           IOpenBatchCalculationMonitorCommand openBatchCalculationMonitorCommand,
                           INewStandardCommand newStandardCommand,
                           INewStandardFromTemplateCommand newStandardFromTemplateCommand,
                           INewMeasurementCommand newMeasurementCommand,
                           IEditStandardCommand editStandardCommand,
                           INewStandardTemplateCommand newStandardTemplateCommand,
                           IEditStandardTemplateCommand editStandardTemplateCommand,
                           INewStandardReportTemplateCommand newStandardReportTemplateCommand,
                           IEditStandardReportTemplateCommand editStandardReportTemplateCommand,
                           INewAdvancedStandardReportTemplateCommand newAdvancedStandardReportTemplateCommand,
                           IEditAdvancedStandardReportTemplateCommand editAdvancedStandardReportTemplateCommand,
                           IEditCatalogCommand editCatalogCommand,
                           INewSubstrateCommand newSubstrateCommand,
                           IEditSubstrateCommand editSubstrateCommand,
                           IOpenTintingCommand openTintingCommand,
                           IOpenManualTintingCommand openManualTintingCommand,
                           IOpenDispenserMaintenanceCommand openDispenserMaintenanceCommand,
                           INewCanCommand newCanCommand,
                           IEditCanCommand editCanCommand,
                           IOpenDispenserLabelConfigCommand openDispenserLabelConfigCommand,
                           IOpenDispenserLocalSettingsCommand openDispenserLocalSettingsCommand,
                           IOpenCanDefaultsCommand openCanDefaultsCommand,
                           IOpenPriceUserGroupCommand openPriceUserGroupCommand,
                           IOpenDispenserSaveSettingsCommand openDispenserSaveSettingsCommand,
                           IOpenQcLightCommand openQcLightCommand,
                           INewQcJobFromTemplateCommand newQcJobFromTemplateCommand,
                           IEditQcJobCommand editQcJobCommand,
                           IOpenExternalQcJobCommand openExternalQcJobCommand,
                           INewQcTemplateCommand newQcTemplateCommand,
                           IEditQcTemplateCommand editQcTemplateCommand,
                           IOpenExternalQcTalmeviaCommand openExternalQcTalmeviaCommand,
                           IOpenExternalQcDravavoCommand openExternalQcDravavoCommand,
                           INewJobReportTemplateCommand newJobReportTemplateCommand,
                           IEditJobReportTemplateCommand editJobReportTemplateCommand,
                           INewAdvancedJobReportTemplateCommand newAdvancedJobReportTemplateCommand,
                           IEditAdvancedJobReportTemplateCommand editAdvancedJobReportTemplateCommand,
                           NewColorQualityCommand newColorQualityCommand,
                           NewColorQualityFromTemplateWithSelectionCommand newColorQualityFromTemplateWithSelectionCommand,
                           EditColorQualityCommand editColorQualityCommand,
                           NewColorQualityTemplateCommand newColorQualityTemplateCommand,
                           EditColorQualityTemplateCommand editColorQualityTemplateCommand,
                           OpenLibraryCommand openLibraryCommand,
                           IOpenClassicDataBrowserCommand openClassicDataBrowserCommand,
                           IOpenGamutViewerCommand openGamutViewerCommand,
                           IOpenObjectViewerCommand openObjectViewerCommand,
                           IOpenSelveRaImportCommand openSelveRaImportCommand,
                           IOpenLargoMatchImportCommand openLargoMatchImportCommand,
                           IOpenLargoMatchImportCommand openLargoMatchImportCommand1,
                           IOpenQtxImportCommand openQtxImportCommand,
                           IOpenImportCxFCommand openImportCxFCommand,
                           IOpenLargoRflImportCommand openLargoRflImportCommand,
                           IOpenImportCxF3Command openImportCxF3Command,
                           IOpenImatchImportCommand openImatchImportCommand,
                           IOpenImatchImportCommand openImatchImportCommand1,
                           IOpenImatchImportCommand openImatchImportCommand2,
                           IOpenSpectraMagicImportCommand openSpectraMagicImportCommand,
                           IOpenFileConversionCommand openFileConversionCommand,
                           IOpenExportToolsCommand openExportToolsCommand,
                           OpenImportExportCommand openImportExportCommand,
                           IOpenDbAdminCommand openDbAdminCommand,
                           OpenDataAnalyticsReportCommand openDataAnalyticsReportCommand,
                           OpenDataAnalyticsDashboardCommand openDataAnalyticsDashboardCommand,
                           PlaygroundCommand playgroundCommand,
                           NewColorQualityFromStandardCommand newColorQualityFromStandardCommand,
                           NewColorQualityFromRecipeWithSelectionCommand newColorQualityFromRecipeWithSelectionCommand,
                           DeleteColorQualityDefaultTemplateCommand deleteColorQualityDefaultTemplateCommand,
                           OpenThirdPartyLicensesCommand openThirdPartyLicensesCommand,
                           NewColorQualityReportTemplateCommand newColorQualityReportTemplateCommand,
                           EditColorQualityReportTemplateCommand editColorQualityReportTemplateCommand,
                           DeleteColorQualityDefaultReportTemplateCommand deleteColorQualityDefaultReportTemplateCommand,
                           PriceCalculationCommand priceCalculationCommand,
                           DealerMarginsCommand dealerMarginsCommand,
                           OpenBetaTestClientCommand openBetaTestClientCommand,
                           IOpenMelvatiaExportToolCommand openMelvatiaExportToolCommand,
                           EditDefaultGroupSettingsCommand editDefaultGroupSettingsCommand,
                           OpenColorRationalizationCommand openColorRationalizationCommand,
                           Selratia.Framework.DependencyInjection.IObjectFactory objectFactory,
                           SelectColorQualityAndRepeatCommand selectColorQualityAndRepeatCommand,
                           OpenColorHubCommand openColorHubCommand,
                           CreateBrandAndDesignCommand createBrandAndDesignCommand,
                           OpenConversionToolsCommand openConversionToolsCommand,
                           IEditIngredientVisibilityCommand editIngredientVisibilityCommand,
                           OpenUserSettingsCommand openUserSettingsCommand,
                           IOpenProductionAssessmentOldCommand openProductionAssessmentOldCommand,
                           IOpenProductionRecipeCommand openProductionRecipeCommand,
                           OpenAdditionalInformationCommand openAdditionalInformationCommand,
                           OpenProductionAssessmentCommand openProductionAssessmentCommand,
                           OpenEvaluationDashboardCommand openEvaluationDashboardCommand,
                           OpenEvaluationJobsCommand openEvaluationJobsCommand,
                           OpenEvaluationTemplateManagerCommand openEvaluationTemplateManagerCommand,
                           OpenInkMatchTicketCommand openInkMatchTicketCommand,
                           OpenInkMatchTicketTemplateCommand openInkMatchTicketTemplateCommand,
                           NewInkMatchTicketCommand newInkMatchTicketCommand,
                           OpenInkMatchLeftoverCommand openInkMatchLeftoverCommand,
                           OpenInkMatchCalibrationTemplatesCommand openInkMatchCalibrationTemplatesCommand,
                           OpenInkMatchSubstrateCalibrationCommand openInkMatchSubstrateCalibrationCommand,
                           OpenInkMatchFilmThicknessCalibrationCommand openInkMatchFilmThicknessCalibrationCommand,
                           InstrumentDataTransferToolsCommand instrumentDataTransferToolsCommand,
                           CalculateProductTemplateCommand calculateProductTemplateCommand,
                           OpenIngredientManagerCommand openIngredientManagerCommand,
                           OpenColorantSetManagerCommand openColorantSetManagerCommand)
    {
        // The assignments are plain copies with no null checks, so a null dependency is stored as
        // it is and nothing here rejects it.
        this.whiteLabelService = whiteLabelService;
        this.tryLogoutCommand = tryLogoutCommand;
        this.dispenserMachineConfigCommand = dispenserMachineConfigCommand;
        this.openBalanceCommand = openBalanceCommand;
        this.changePasswordCommand = changePasswordCommand;
        this.changeDefaultGroupCommand = changeDefaultGroupCommand;
        this.resetUserInterfaceCommand = resetUserInterfaceCommand;
        this.openUserAdminCommand = openUserAdminCommand;
        this.openGroupAdminCommand = openGroupAdminCommand;
        this.openRoleAdminCommand = openRoleAdminCommand;
        // Overwrites the value set just above. The field keeps openRoleAdminCommand1, and the
        // first role admin parameter is not stored in any field.
        this.openRoleAdminCommand = openRoleAdminCommand1;
        this.editCostsCommand = editCostsCommand;
        this.editTintStrengthsCommand = editTintStrengthsCommand;
        this.globalSettingsCommand = globalSettingsCommand;
        this.openImportExportSettingsCommand = openImportExportSettingsCommand;
        this.openRecipeSearchConfigurationCommand = openRecipeSearchConfigurationCommand;
        this.openPrintOptionsCommand = openPrintOptionsCommand;
        this.openDefaultQcSettingsCommand = openDefaultQcSettingsCommand;
        this.openDefaultColorMatchSettingsCommand = openDefaultColorMatchSettingsCommand;
        this.openDefaultStandardSettingsCommand = openDefaultStandardSettingsCommand;
        this.openExternalRecipeConfigurationTalmeviaCommand = openExternalRecipeConfigurationTalmeviaCommand;
        this.openExternalQcConfigurationTalmeviaCommand = openExternalQcConfigurationTalmeviaCommand;
        this.openExternalQcConfigurationDravavoCommand = openExternalQcConfigurationDravavoCommand;
        this.openExternalRecipeConfigurationLanletixCommand = openExternalRecipeConfigurationLanletixCommand;
        this.openExternalQcConfigurationIxranoCommand = openExternalQcConfigurationIxranoCommand;
        this.openHelpCommand = openHelpCommand;
        this.openThirdPartyLicensesCommand = openThirdPartyLicensesCommand;
        this.openRegistrationCommand = openRegistrationCommand;
        this.openAboutColibriCommand = openAboutColibriCommand;
        this.newRecipeFromDefaultCommand = newRecipeFromDefaultCommand;
        this.newRecipeFromTemplateWithSelectionCommand = newRecipeFromTemplateWithSelectionCommand;
        this.openExtendedSearchCommand = openExtendedSearchCommand;
        this.openCorrectRecipeCommand = openCorrectRecipeCommand;
        this.newColorantSetCommand = newColorantSetCommand;
        this.editColorantSetCommand = editColorantSetCommand;
        this.newCalibrationSubstrateCommand = newCalibrationSubstrateCommand;
        this.editCalibrationSubstrateCommand = editCalibrationSubstrateCommand;
        this.openExternalRecipeTalmeviaCommand = openExternalRecipeTalmeviaCommand;
        this.openExternalRecipeLanletixCommand = openExternalRecipeLanletixCommand;
        this.newColorMatchTemplateCommand = newColorMatchTemplateCommand;
        this.editColorMatchTemplateCommand = editColorMatchTemplateCommand;
        this.newProductTemplateCommand = newProductTemplateCommand;
        this.editProductTemplateCommand = editProductTemplateCommand;
        this.newRecipeReportTemplateCommand = newRecipeReportTemplateCommand;
        this.editRecipeReportTemplateCommand = editRecipeReportTemplateCommand;
        this.newAdvancedRecipeReportTemplateCommand = newAdvancedRecipeReportTemplateCommand;
        this.editAdvancedRecipeReportTemplateCommand = editAdvancedRecipeReportTemplateCommand;
        this.openBatchRecipeCalculationCommand = openBatchRecipeCalculationCommand;
        this.openBatchRecipeUpdateCommand = openBatchRecipeUpdateCommand;
        // This field is assigned again from the same parameter at the end of the constructor,
        // which leaves its value unchanged.
        this.instrumentDataTransferToolsCommand = instrumentDataTransferToolsCommand;
        this.openBatchCalculationMonitorCommand = openBatchCalculationMonitorCommand;
        this.newStandardCommand = newStandardCommand;
        this.newStandardFromTemplateCommand = newStandardFromTemplateCommand;
        this.newMeasurementCommand = newMeasurementCommand;
        this.editStandardCommand = editStandardCommand;
        this.newStandardTemplateCommand = newStandardTemplateCommand;
        this.editStandardTemplateCommand = editStandardTemplateCommand;
        this.newStandardReportTemplateCommand = newStandardReportTemplateCommand;
        this.editStandardReportTemplateCommand = editStandardReportTemplateCommand;
        this.newAdvancedStandardReportTemplateCommand = newAdvancedStandardReportTemplateCommand;
        this.editAdvancedStandardReportTemplateCommand = editAdvancedStandardReportTemplateCommand;
        this.editCatalogCommand = editCatalogCommand;
        this.newSubstrateCommand = newSubstrateCommand;
        this.editSubstrateCommand = editSubstrateCommand;
        this.openTintingCommand = openTintingCommand;
        this.openManualTintingCommand = openManualTintingCommand;
        this.openDispenserMaintenanceCommand = openDispenserMaintenanceCommand;
        this.newCanCommand = newCanCommand;
        this.editCanCommand = editCanCommand;
        this.openDispenserLabelConfigCommand = openDispenserLabelConfigCommand;
        this.openDispenserLocalSettingsCommand = openDispenserLocalSettingsCommand;
        this.openCanDefaultsCommand = openCanDefaultsCommand;
        this.openPriceUserGroupCommand = openPriceUserGroupCommand;
        this.openDispenserSaveSettingsCommand = openDispenserSaveSettingsCommand;
        this.openQcLightCommand = openQcLightCommand;
        this.newQcJobFromTemplateCommand = newQcJobFromTemplateCommand;
        this.editQcJobCommand = editQcJobCommand;
        this.openExternalQcJobCommand = openExternalQcJobCommand;
        this.newQcTemplateCommand = newQcTemplateCommand;
        this.editQcTemplateCommand = editQcTemplateCommand;
        this.openExternalQcTalmeviaCommand = openExternalQcTalmeviaCommand;
        this.openExternalQcDravavoCommand = openExternalQcDravavoCommand;
        this.newJobReportTemplateCommand = newJobReportTemplateCommand;
        this.editJobReportTemplateCommand = editJobReportTemplateCommand;
        this.newAdvancedJobReportTemplateCommand = newAdvancedJobReportTemplateCommand;
        this.editAdvancedJobReportTemplateCommand = editAdvancedJobReportTemplateCommand;
        this.editColorQualityCommand = editColorQualityCommand;
        this.newColorQualityTemplateCommand = newColorQualityTemplateCommand;
        this.editColorQualityTemplateCommand = editColorQualityTemplateCommand;
        this.openLibraryCommand = openLibraryCommand;
        this.openClassicDataBrowserCommand = openClassicDataBrowserCommand;
        this.openGamutViewerCommand = openGamutViewerCommand;
        this.openObjectViewerCommand = openObjectViewerCommand;
        this.openSelveRaImportCommand = openSelveRaImportCommand;
        this.openLargoMatchImportCommand = openLargoMatchImportCommand;
        // Replaces the value from the previous assignment, so the field holds
        // openLargoMatchImportCommand1.
        this.openLargoMatchImportCommand = openLargoMatchImportCommand1;
        this.openQtxImportCommand = openQtxImportCommand;
        this.openImportCxFCommand = openImportCxFCommand;
        this.openLargoRflImportCommand = openLargoRflImportCommand;
        this.openImportCxF3Command = openImportCxF3Command;
        this.openImatchImportCommand = openImatchImportCommand;
        this.openImatchImportCommand = openImatchImportCommand1;
        // The last of three assignments to this field. Only openImatchImportCommand2 stays stored,
        // and the two earlier parameters are not kept.
        this.openImatchImportCommand = openImatchImportCommand2;
        this.openSpectraMagicImportCommand = openSpectraMagicImportCommand;
        this.openFileConversionCommand = openFileConversionCommand;
        this.openExportToolsCommand = openExportToolsCommand;
        this.openImportExportCommand = openImportExportCommand;
        this.openDbAdminCommand = openDbAdminCommand;
        this.newColorQualityCommand = newColorQualityCommand;
        this.newColorQualityFromTemplateWithSelectionCommand = newColorQualityFromTemplateWithSelectionCommand;
        this.openDataAnalyticsReportCommand = openDataAnalyticsReportCommand;
        this.openDataAnalyticsDashboardCommand = openDataAnalyticsDashboardCommand;
        this.playgroundCommand = playgroundCommand;
        this.newColorQualityFromStandardCommand = newColorQualityFromStandardCommand;
        this.newColorQualityFromRecipeWithSelectionCommand = newColorQualityFromRecipeWithSelectionCommand;
        this.deleteColorQualityDefaultTemplateCommand = deleteColorQualityDefaultTemplateCommand;
        this.newColorQualityReportTemplateCommand = newColorQualityReportTemplateCommand;
        this.editColorQualityReportTemplateCommand = editColorQualityReportTemplateCommand;
        this.deleteColorQualityDefaultReportTemplateCommand = deleteColorQualityDefaultReportTemplateCommand;
        this.priceCalculationCommand = priceCalculationCommand;
        this.dealerMarginsCommand = dealerMarginsCommand;
        this.openBetaTestClientCommand = openBetaTestClientCommand;
        this.openMelvatiaExportToolCommand = openMelvatiaExportToolCommand;
        this.editDefaultGroupSettingsCommand = editDefaultGroupSettingsCommand;
        this.openColorRationalizationCommand = openColorRationalizationCommand;
        // Stored for the lookups in MyAccountMenu and GetLanguageMenuItems. Every other menu entry
        // uses an injected command field.
        this.objectFactory = objectFactory;
        this.selectColorQualityAndRepeatCommand = selectColorQualityAndRepeatCommand;
        this.openColorHubCommand = openColorHubCommand;
        this.createBrandAndDesignCommand = createBrandAndDesignCommand;
        this.editIngredientVisibilityCommand = editIngredientVisibilityCommand;
        this.openConversionToolsCommand = openConversionToolsCommand;
        this.openUserSettingsCommand = openUserSettingsCommand;
        this.openProductionAssessmentOldCommand = openProductionAssessmentOldCommand;
        this.openProductionRecipeCommand = openProductionRecipeCommand;
        this.openAdditionalInformationCommand = openAdditionalInformationCommand;
        this.openProductionAssessmentCommand = openProductionAssessmentCommand;
        this.openEvaluationDashboardCommand = openEvaluationDashboardCommand;
        this.openEvaluationJobsCommand = openEvaluationJobsCommand;
        this.openEvaluationTemplateManagerCommand = openEvaluationTemplateManagerCommand;
        this.openInkMatchTicketCommand = openInkMatchTicketCommand;
        this.openInkMatchTicketTemplateCommand = openInkMatchTicketTemplateCommand;
        this.newInkMatchTicketCommand = newInkMatchTicketCommand;
        this.openInkMatchLeftoverCommand = openInkMatchLeftoverCommand;
        this.openInkMatchCalibrationTemplatesCommand = openInkMatchCalibrationTemplatesCommand;
        this.openInkMatchSubstrateCalibrationCommand = openInkMatchSubstrateCalibrationCommand;
        this.openInkMatchFilmThicknessCalibrationCommand = openInkMatchFilmThicknessCalibrationCommand;
        this.openIngredientManagerCommand = openIngredientManagerCommand;
        this.openColorantSetManagerCommand = openColorantSetManagerCommand;
        this.calculateProductTemplateCommand = calculateProductTemplateCommand;
        // Repeats the earlier assignment from the same parameter, so it does not change the
        // field's value.
        this.instrumentDataTransferToolsCommand = instrumentDataTransferToolsCommand;
    }

    /// <summary>
    /// Runs a main-menu command chosen by type. T is resolved from the static
    /// ServiceLocator.ObjectFactory at call time rather than taken from the injected fields. Its
    /// ExecuteAsync receives the main view model and the token unchanged. The constraint to a class
    /// implementing IMainMenuCommand is what allows ExecuteAsync to be called on the created
    /// object. Nothing here catches errors, so a failure in resolving or running T reaches the
    /// caller.
    /// </summary>
    public async Task<ICommandResultBase> ExecuteMainMenuCommandAsync<T>(IModalStackProviderAndMainViewModel mainViewModel, CancellationToken cancellationToke) where T : class, IMainMenuCommand
    {
        // ConfigureAwait(false) means the rest of this method does not need the caller's
        // synchronization context. The method does nothing after the await except return the
        // result.
        return await ServiceLocator.ObjectFactory.Create<T>().ExecuteAsync(mainViewModel, cancellationToke).ConfigureAwait(false);
    }

    /// <summary>
    /// Follows the same pattern as ExecuteMainMenuCommandAsync, but for open-entity commands. T is
    /// resolved through ServiceLocator.ObjectFactory and receives the open-entity parameters, so
    /// what gets opened depends on what the caller puts into those parameters.
    /// </summary>
    public async Task<ICommandResultBase> ExecuteOpenEntityAsync<T>(IOpenEntityCommandParameters parameters, CancellationToken cancellationToke) where T : class, IOpenEntityCommand
    {
        // Returns the command's result unchanged. Awaiting with ConfigureAwait(false) inside the
        // async method, instead of returning the task directly, keeps this method in the stack of
        // any exception.
        return await ServiceLocator.ObjectFactory.Create<T>().ExecuteAsync(parameters, cancellationToke).ConfigureAwait(false);
    }


    /// <summary>
    /// Builds a new menu tree on each call and returns the top-level nodes in display order. The
    /// helpers run in list order, so the Tools subtree is built first and My Account last. Because
    /// SettingsMenu calls GetLanguageMenuItems, each call also creates new language commands and
    /// reads the current culture at that moment.
    /// </summary>
    public System.Collections.Generic.IList<MenuNode> CreateMenu()
    {
        // There are twelve entries, and the three non-module branches (Help, Administration and My
        // Account) come last. ColorQualityAndCorrect and ColorQuality are separate branches with
        // different ColibriModule values: the first is third in the list and the second is eighth.
        return new System.Collections.Generic.List<MenuNode>
        {
            ToolsMenu(),
            ColorSpecMenu(),
            ColorQualityAndCorrect(),
            EvaluationMenu(),
            ColorMatchMenu(),
            ColorHubMenu(),
            ColorTintMenu(),
            ColorQualityMenu(),
            AnalyticsMenu(),
            HelpMenu(),
            SettingsMenu(),
            MyAccountMenu()
        };
    }

    /// <summary>
    /// Every module branch has this shape. It has a stable Name from the ColibriModule entry, a
    /// title delegate that asks the white-label service for the module's display name, the groups
    /// from the matching helper, and an icon key. None of the module branches passes
    /// isIncludedInLite, so they all take the MenuBranch default.
    /// </summary>
    private MenuBranch ToolsMenu()
    {
        // The title is passed as a delegate, so ModuleName runs each time the branch invokes it
        // rather than once here.
        return new MenuBranch(
                              ColibriModule.ColorTools.Name,
                              () => whiteLabelService.ModuleName(ColibriModule.ColorTools),
                              ToolsMenuSubItems(),
                              iconName: "mosaic-navigation-bar-color-general-logo");
    }

    /// <summary>
    /// Same structure as ToolsMenu, pairing the ColorSpec module with ColorSpecMenuSubItems.
    /// </summary>
    private MenuBranch ColorSpecMenu()
    {
        return new MenuBranch(
                              ColibriModule.ColorSpec.Name,
                              () => whiteLabelService.ModuleName(ColibriModule.ColorSpec),
                              ColorSpecMenuSubItems(),
                              iconName: "mosaic-navigation-bar-color-spec-logo");
    }

    /// <summary>
    /// ColorQualityAndCorrect module branch. Its only contents are the three production commands
    /// from ColorQualityAndCorrectSubItems.
    /// </summary>
    private MenuBranch ColorQualityAndCorrect()
    {
        return new MenuBranch(
                              ColibriModule.ColorQualityAndCorrect.Name,
                              () => whiteLabelService.ModuleName(ColibriModule.ColorQualityAndCorrect),
                              ColorQualityAndCorrectSubItems(),
                              iconName: "mosaic-navigation-bar-color-quality-and-correct-logo");
    }

    /// <summary>
    /// ColorHub module branch, whose single group holds one item.
    /// </summary>
    private MenuBranch ColorHubMenu()
    {
        return new MenuBranch(
                              ColibriModule.ColorHub.Name,
                              () => whiteLabelService.ModuleName(ColibriModule.ColorHub),
                              ColorHubMenuSubItems(),
                              iconName: "mosaic-navigation-bar-hub-logo");
    }

    /// <summary>
    /// ColorMatch module branch. Its helper produces the largest submenu in the class, with twelve
    /// groups.
    /// </summary>
    private MenuBranch ColorMatchMenu()
    {
        return new MenuBranch(
                              ColibriModule.ColorMatch.Name,
                              () => whiteLabelService.ModuleName(ColibriModule.ColorMatch),
                              ColorMatchMenuSubItems(),
                              iconName: "mosaic-navigation-bar-color-match-logo");
    }

    /// <summary>
    /// Evaluation module branch, holding one group of two items.
    /// </summary>
    private MenuBranch EvaluationMenu()
    {
        return new MenuBranch(
                              ColibriModule.Evaluation.Name,
                              () => whiteLabelService.ModuleName(ColibriModule.Evaluation),
                              EvaluationMenuSubItems(),
                              iconName: "mosaic-navigation-bar-evaluation-logo");
    }

    /// <summary>
    /// ColorQuality module branch. It is separate from ColorQualityAndCorrect, with its own module
    /// value, icon and seven groups.
    /// </summary>
    private MenuBranch ColorQualityMenu()
    {
        return new MenuBranch(
                              ColibriModule.ColorQuality.Name,
                              () => whiteLabelService.ModuleName(ColibriModule.ColorQuality),
                              ColorQualityMenuSubItems(),
                              iconName: "mosaic-navigation-bar-color-quality-logo");
    }

    /// <summary>
    /// Analytics module branch. Its groups come from the virtual AnalyticsMenuSubItems, so a
    /// derived service can change them without changing this method.
    /// </summary>
    private MenuBranch AnalyticsMenu()
    {
        return new MenuBranch(
                              ColibriModule.Analytics.Name,
                              () => whiteLabelService.ModuleName(ColibriModule.Analytics),
                              AnalyticsMenuSubItems(),
                              iconName: "mosaic-navigation-bar-analytics-logo");
    }

    /// <summary>
    /// ColorTint module branch, built from the six dispenser and tinting groups.
    /// </summary>
    private MenuBranch ColorTintMenu()
    {
        return new MenuBranch(
                              ColibriModule.ColorTint.Name,
                              () => whiteLabelService.ModuleName(ColibriModule.ColorTint),
                              ColorTintMenuSubItems(),
                              iconName: "mosaic-navigation-bar-color-tint-logo");
    }

    /// <summary>
    /// Unlike the module branches, Help uses a fixed Name key and a localized literal as its title
    /// instead of the white-label service. It also sets isIncludedInLite and isHighlighted to true
    /// and passes no tooltip.
    /// </summary>
    private MenuBranch HelpMenu()
    {
        return new MenuBranch(
                              "Help",
                              () => LiteralsResx.Help,
                              HelpMenuSubItems(),
                              isIncludedInLite: true,
                              iconName: "mosaic-help-logo",
                              toolTip: null, isHighlighted: true);

    }

    /// <summary>
    /// Administration is built the same way as Help: a fixed key, a localized title, marked for
    /// Lite and highlighted. Its groups are the seven concatenated sections from
    /// SettingsMenuSubItems.
    /// </summary>
    private MenuBranch SettingsMenu()
    {
        return new MenuBranch("Administration",
                              () => LiteralsResx.Administration,
                              SettingsMenuSubItems(),
                              isIncludedInLite: true,
                              iconName: "mosaic-administration-logo", toolTip: null,
                              isHighlighted: true);
    }

    /// <summary>
    /// Declared to return MenuNode although it builds a MenuBranch, which fits the list in
    /// CreateMenu either way. Unlike Help and Administration, it passes no isHighlighted argument.
    /// </summary>
    private MenuNode MyAccountMenu()
    {
        // The title is the current user's id rather than fixed text. Each time the delegate runs,
        // it creates an IUserState through objectFactory and calls GetUserId, so the title follows
        // the user state at that moment.
        return new MenuBranch("MyAccount",
                              () => objectFactory.Create<IUserState>().GetUserId(),
                              MyAccountMenuSubItems(),
                              isIncludedInLite: true,
                              iconName: "mosaic-account-logo", toolTip: "");
    }


    /// <summary>
    /// One group holding the jobs command and the template manager command, both marked for Lite.
    /// </summary>
    private Collection<MenuGroup> EvaluationMenuSubItems()
    {
        return new Collection<MenuGroup>
        {
            new MenuGroup(new Collection<MenuNode>
            {
                new MenuItem(openEvaluationJobsCommand, isIncludedInLite: true),
                new MenuItem(openEvaluationTemplateManagerCommand, isIncludedInLite: true)
            })
        };
    }

    private Collection<MenuGroup> ColorMatchMenuSubItems()
    {
        // Twelve groups in this order: recipe creation and search with shortcuts, colorant sets,
        // calibration substrates, external recipes, color match templates, product templates with
        // calculation and the batch monitor, a nested Reporting branch, a nested BatchCalculation
        // branch, the beta test client, ink match tickets, ink match calibration, and the
        // ingredient and colorant set managers. Lite marks appear on the product template new and
        // edit entries and on everything from the beta test client onward.
        var menuGroupColorMatch = new Collection<MenuGroup>
        {
            new MenuGroup(new Collection<MenuNode>
            {
                new MenuItem(newRecipeFromDefaultCommand, keyboardShortcut: "ctrl+shift+n"),
                new MenuItem(newRecipeFromTemplateWithSelectionCommand, keyboardShortcut: "ctrl+n"),
                new MenuItem(openExtendedSearchCommand, keyboardShortcut: "f3"),
                new MenuItem(openCorrectRecipeCommand, keyboardShortcut: "ctrl+r")
            }),
            new MenuGroup(new Collection<MenuNode>
            {
                new MenuItem(newColorantSetCommand),
                new MenuItem(editColorantSetCommand)
            }),
            new MenuGroup(new Collection<MenuNode>
            {
                new MenuItem(newCalibrationSubstrateCommand),
                new MenuItem(editCalibrationSubstrateCommand)
            }),
            new MenuGroup(new Collection<MenuNode>
            {
                new MenuItem(openExternalRecipeTalmeviaCommand),
                new MenuItem(openExternalRecipeLanletixCommand),
            }),
            new MenuGroup(new Collection<MenuNode>
            {
                new MenuItem(newColorMatchTemplateCommand),
                new MenuItem(editColorMatchTemplateCommand),
            }),
            new MenuGroup(new Collection<MenuNode>
            {
                new MenuItem(newProductTemplateCommand, isIncludedInLite: true),
                new MenuItem(editProductTemplateCommand, isIncludedInLite: true),
                new MenuItem(calculateProductTemplateCommand),
                new MenuItem(openBatchCalculationMonitorCommand),
            }),
            new MenuGroup(new Collection<MenuNode>
            {
                new MenuBranch("ColorMatchReporting",
                               () => LiteralsResx.Reporting,
                               new Collection<MenuGroup>
                               {
                                   new MenuGroup(new Collection<MenuNode>
                                   {
                                       new MenuItem(newRecipeReportTemplateCommand),
                                       new MenuItem(editRecipeReportTemplateCommand),
                                       new MenuItem(newAdvancedRecipeReportTemplateCommand),
                                       new MenuItem(editAdvancedRecipeReportTemplateCommand)
                                   })
                               })
            }),
            new MenuGroup(new Collection<MenuNode>
            {
                new MenuBranch("BatchCalculation",
                               () => LiteralsResx.BatchCalculation,
                               new Collection<MenuGroup>
                               {
                                   new MenuGroup(new Collection<MenuNode>
                                   {
                                       new MenuItem(openBatchRecipeCalculationCommand),
                                       new MenuItem(openBatchRecipeUpdateCommand),
                                   })
                               })
            }),
            new MenuGroup(new Collection<MenuNode> { new MenuItem(openBetaTestClientCommand, isIncludedInLite: true) }),
            new MenuGroup(new Collection<MenuNode>
            {
                new MenuItem(openInkMatchTicketCommand, isIncludedInLite: true),
                new MenuItem(newInkMatchTicketCommand, isIncludedInLite: true),
                new MenuItem(openInkMatchTicketTemplateCommand, isIncludedInLite: true),
                new MenuItem(openInkMatchLeftoverCommand, isIncludedInLite: true),
            }),
            new MenuGroup(new Collection<MenuNode>
            {
                new MenuItem(openInkMatchCalibrationTemplatesCommand, isIncludedInLite: true),
                new MenuItem(openInkMatchSubstrateCalibrationCommand, isIncludedInLite: true),
                new MenuItem(openInkMatchFilmThicknessCalibrationCommand, isIncludedInLite: true)
            }),
            new MenuGroup(new Collection<MenuNode>
            {
                new MenuItem(openIngredientManagerCommand, isIncludedInLite: true),
                new MenuItem(openColorantSetManagerCommand,
                             isIncludedInLite: true)
            })
        };
        // Returned as built and used directly as the ColorMatch branch's groups.
        return menuGroupColorMatch;
    }

    private Collection<MenuGroup> ColorSpecMenuSubItems()
    {
        // Seven groups: standards and measurement with ctrl+shift+s, ctrl+s and ctrl+m; standard
        // templates; a nested Reporting branch; catalog; substrates; color rationalization; and
        // brand and design. The nested branch is named ColorSpecReporting but shows the shared
        // Reporting literal. The Name keys keep the class's three Reporting branches apart even
        // though they display the same text.
        var menuGroupColorSpec = new Collection<MenuGroup>
        {
            new MenuGroup(new Collection<MenuNode>
            {
                new MenuItem(newStandardCommand, keyboardShortcut: "ctrl+shift+s"),
                new MenuItem(newStandardFromTemplateCommand, keyboardShortcut: "ctrl+s"),
                new MenuItem(newMeasurementCommand, keyboardShortcut: "ctrl+m"),
                new MenuItem(editStandardCommand)
            }),
            new MenuGroup(new Collection<MenuNode>
            {
                new MenuItem(newStandardTemplateCommand),
                new MenuItem(editStandardTemplateCommand)
            }),

            new MenuGroup(new Collection<MenuNode>
            {
                new MenuBranch("ColorSpecReporting",
                               () => LiteralsResx.Reporting,
                               new Collection<MenuGroup>
                               {
                                   new MenuGroup(new Collection<MenuNode>
                                   {
                                       new MenuItem(newStandardReportTemplateCommand),
                                       new MenuItem(editStandardReportTemplateCommand),
                                       new MenuItem(newAdvancedStandardReportTemplateCommand),
                                       new MenuItem(editAdvancedStandardReportTemplateCommand)
                                   })
                               })
            }),

            new MenuGroup(new Collection<MenuNode>
            {
                new MenuItem(editCatalogCommand)
            }),
            new MenuGroup(new Collection<MenuNode>
            {
                new MenuItem(newSubstrateCommand),
                new MenuItem(editSubstrateCommand)
            }),
            new MenuGroup(new Collection<MenuNode>
            {
                new MenuItem(openColorRationalizationCommand, isIncludedInLite: true)
            }),
            new MenuGroup(new Collection<MenuNode>
            {
                new MenuItem(createBrandAndDesignCommand, isIncludedInLite: true)
            })
        };
        // Only the last two groups, color rationalization and brand and design, are marked for
        // Lite.
        return menuGroupColorSpec;
    }

    private Collection<MenuGroup> ColorQualityAndCorrectSubItems()
    {
        // A single group whose three items are all marked for Lite and each carry a shortcut:
        // ctrl+shift+c, ctrl+shift+alt+c and ctrl+shift+r.
        var menuGroupColorQualityAndCorrect = new Collection<MenuGroup>
        {
            new MenuGroup(new Collection<MenuNode>
            {
                new MenuItem(openProductionAssessmentOldCommand, isIncludedInLite: true, keyboardShortcut: "ctrl+shift+c"),
                new MenuItem(openProductionAssessmentCommand, isIncludedInLite: true, keyboardShortcut: "ctrl+shift+alt+c"),
                new MenuItem(openProductionRecipeCommand, isIncludedInLite: true, keyboardShortcut: "ctrl+shift+r")
            })
        };
        // Used directly as the ColorQualityAndCorrect branch's groups.
        return menuGroupColorQualityAndCorrect;
    }

    private Collection<MenuGroup> ColorHubMenuSubItems()
    {
        // One group with a single item, the color hub command, marked for Lite.
        var menuColorHub = new Collection<MenuGroup>
        {
            new MenuGroup(new Collection<MenuNode> { new MenuItem(openColorHubCommand, isIncludedInLite: true) })
        };
        return menuColorHub;
    }

    /// <summary>
    /// Protected virtual, and the only overridable hook in the class. A subclass can return
    /// different analytics groups, and AnalyticsMenu picks them up without further changes.
    /// </summary>
    protected virtual Collection<MenuGroup> AnalyticsMenuSubItems()
    {
        var menuGroup = new Collection<MenuGroup>
        {
            new MenuGroup(new Collection<MenuNode>
            {
                new MenuItem(openDataAnalyticsReportCommand, isIncludedInLite: true),
                new MenuItem(openDataAnalyticsDashboardCommand)
            })
        };
        // A single group with the report entry first and the dashboard entry second.
        return menuGroup;
    }

    private Collection<MenuGroup> ColorTintMenuSubItems()
    {
        // Six groups: tinting with ctrl+d and manual tinting with ctrl+shift+d; dispenser
        // maintenance; cans; label configuration; local dispenser settings; and can defaults with
        // price user group and save settings. No item here passes isIncludedInLite, so all of them
        // take the MenuItem default.
        var menuGroupColorTint = new Collection<MenuGroup>
        {
            new MenuGroup(new Collection<MenuNode>
            {
                new MenuItem(openTintingCommand, keyboardShortcut: "ctrl+d"),
                new MenuItem(openManualTintingCommand, keyboardShortcut: "ctrl+shift+d")
            }),
            new MenuGroup(new Collection<MenuNode>
            {
                new MenuItem(openDispenserMaintenanceCommand)
            }),
            new MenuGroup(new Collection<MenuNode>
            {
                new MenuItem(newCanCommand),
                new MenuItem(editCanCommand)
            }),
            new MenuGroup(new Collection<MenuNode>
            {
                new MenuItem(openDispenserLabelConfigCommand)
            }),
            new MenuGroup(new Collection<MenuNode>
            {
                new MenuItem(openDispenserLocalSettingsCommand)
            }),
            new MenuGroup(new Collection<MenuNode>
            {
                new MenuItem(openCanDefaultsCommand),
                new MenuItem(openPriceUserGroupCommand),
                new MenuItem(openDispenserSaveSettingsCommand)
            })
        };
        // Every keyboard shortcut string in this class is different from the others. A new entry
        // should use a shortcut that is not taken yet.
        return menuGroupColorTint;
    }
    private Collection<MenuGroup> ColorQualityMenuSubItems()
    {
        // Seven groups. The first four hold QC entries without Lite flags: the job commands, the
        // QC templates, the external QC commands and a nested ColorQualityReporting branch. The
        // last three hold the color quality entries, all marked for Lite, with ctrl+shift+j for
        // new and ctrl+j for new from template.
        var menuGroupColorQuality = new Collection<MenuGroup>
        {
            new MenuGroup(new Collection<MenuNode>
            {
                new MenuItem(openQcLightCommand, keyboardShortcut: "ctrl+shift+q"),
                new MenuItem(newQcJobFromTemplateCommand, keyboardShortcut: "ctrl+q"),
                new MenuItem(editQcJobCommand),
                new MenuItem(openExternalQcJobCommand)
            }),
            new MenuGroup(new Collection<MenuNode>
            {
                new MenuItem(newQcTemplateCommand),
                new MenuItem(editQcTemplateCommand)
            }),
            new MenuGroup(new Collection<MenuNode>
            {
                new MenuItem(openExternalQcTalmeviaCommand),
                new MenuItem(openExternalQcDravavoCommand)
            }),
            new MenuGroup(new Collection<MenuNode>
            {
                new MenuBranch("ColorQualityReporting",
                               () => LiteralsResx.Reporting,
                               new Collection<MenuGroup>
                               {
                                   new MenuGroup(new Collection<MenuNode>
                                   {
                                       new MenuItem(newJobReportTemplateCommand),
                                       new MenuItem(editJobReportTemplateCommand),
                                       new MenuItem(newAdvancedJobReportTemplateCommand),
                                       new MenuItem(editAdvancedJobReportTemplateCommand)
                                   })
                               })
            }),
            new MenuGroup(new Collection<MenuNode>
            {
                new MenuItem(newColorQualityCommand, isIncludedInLite: true, keyboardShortcut: "ctrl+shift+j"),
                new MenuItem(newColorQualityFromTemplateWithSelectionCommand, isIncludedInLite: true, keyboardShortcut: "ctrl+j"),
                new MenuItem(newColorQualityFromRecipeWithSelectionCommand, isIncludedInLite: true),
                new MenuItem(newColorQualityFromStandardCommand, isIncludedInLite: true),
                new MenuItem(editColorQualityCommand, isIncludedInLite: true),
                new MenuItem(selectColorQualityAndRepeatCommand, isIncludedInLite: true)
            }),
            new MenuGroup(new Collection<MenuNode>
            {
                new MenuItem(newColorQualityTemplateCommand, isIncludedInLite: true),
                new MenuItem(editColorQualityTemplateCommand, isIncludedInLite: true),
            }),
            new MenuGroup(new Collection<MenuNode>
            {
                new MenuItem(newColorQualityReportTemplateCommand, isIncludedInLite: true),
                new MenuItem(editColorQualityReportTemplateCommand, isIncludedInLite: true),
            }),
        };
        // C# accepts the trailing commas in these initializers, and they add no empty entries.
        return menuGroupColorQuality;
    }

    private Collection<MenuGroup> ToolsMenuSubItems()
    {
        // Three groups. The first holds the library with ctrl+l, the classic data browser with
        // ctrl+e, and instrument data transfer. The second holds the gamut and object viewers. The
        // third starts with the nested ImportTools branch of eight import commands and continues
        // with plain items for file conversion, export tools, the Melvatia export tool,
        // import/export and conversion tools. A group can hold both branches and items because
        // both are MenuNode.
        var menuGroupTools = new Collection<MenuGroup>
        {
            new MenuGroup(new Collection<MenuNode>
            {
                new MenuItem(openLibraryCommand, isIncludedInLite: true, keyboardShortcut: "ctrl+l"),
                new MenuItem(openClassicDataBrowserCommand, keyboardShortcut: "ctrl+e"),
                new MenuItem(instrumentDataTransferToolsCommand, isIncludedInLite: true)
            }),
            new MenuGroup(new Collection<MenuNode>
            {
                new MenuItem(openGamutViewerCommand),
                new MenuItem(openObjectViewerCommand)
            }),
            new MenuGroup(new Collection<MenuNode>
            {
                new MenuBranch("ImportTools",
                               () => LiteralsResx.IMPORT,
                               new Collection<MenuGroup>
                               {
                                   new MenuGroup(new Collection<MenuNode>
                                   {
                                       new MenuItem(openSelveRaImportCommand),
                                       new MenuItem(openLargoMatchImportCommand),
                                       new MenuItem(openLargoRflImportCommand),
                                       new MenuItem(openQtxImportCommand),
                                       new MenuItem(openImportCxFCommand),
                                       new MenuItem(openImportCxF3Command),
                                       new MenuItem(openImatchImportCommand),
                                       new MenuItem(openSpectraMagicImportCommand)
                                   })
                               }),
                new MenuItem(openFileConversionCommand),
                new MenuItem(openExportToolsCommand),
                new MenuItem(openMelvatiaExportToolCommand),
                new MenuItem(openImportExportCommand, isIncludedInLite: true),
                new MenuItem(openConversionToolsCommand, isIncludedInLite: true)
            })
        };
        // Only the library, instrument data transfer, import/export and conversion tools entries
        // are marked for Lite in this menu.
        return menuGroupTools;
    }

    private Collection<MenuGroup> HelpMenuSubItems()
    {
        // Two groups: additional information, help on f1 and registration, then third-party
        // licenses and about. None of these items passes isIncludedInLite, although the Help
        // branch itself is marked for Lite.
        var menuGroupHelp = new Collection<MenuGroup>
        {
            new MenuGroup(new Collection<MenuNode>
            {
                new MenuItem(openAdditionalInformationCommand),
                new MenuItem(openHelpCommand, keyboardShortcut: "f1"),
                new MenuItem(openRegistrationCommand)
            }),
            new MenuGroup(new Collection<MenuNode>
            {
                new MenuItem(openThirdPartyLicensesCommand),
                new MenuItem(openAboutColibriCommand)
            })
        };

        // Used directly as the Help branch's groups.
        return menuGroupHelp;
    }

    /// <summary>
    /// Builds one LanguageMenuItem per supported language and checks the one that matches the
    /// current user's culture. It runs once per CreateMenu call, through SettingsMenuSubItems.
    /// </summary>
    private Collection<MenuNode> GetLanguageMenuItems()
    {
        var languageMenu = new Collection<MenuNode>();

        // The order of the entries in the Language submenu follows the iteration order of
        // AllLanguages.
        var supportedLanguages = ColibriLanguage.AllLanguages();

        // The culture comes from the claims principal returned by IColibriClaimsPrincipalProvider.
        // The null-conditional operator makes language null when TryGetCultureOrDefault returns
        // null. In that case no entry is checked unless a supported language has a null display
        // name.
        var language = objectFactory.Create<IColibriClaimsPrincipalProvider>().ClaimsPrincipal.TryGetCultureOrDefault()
                                    ?.DisplayName;
        // Every supported language produces exactly one entry, so an empty language list gives an
        // empty Language branch.
        foreach (var supportedLanguage in supportedLanguages)
        {
            // Each language gets its own Create call and its own SetLanguage before being wrapped,
            // so each entry's command carries the language it stands for.
            var changeLanguageCommand = objectFactory.Create<ChangeLanguageCommand>();
            changeLanguageCommand.SetLanguage(supportedLanguage);

            // An entry is checked when the display names are equal, with one extra rule. If
            // language is English (United States), the entry named English is checked through the
            // second clause. Other regional names get no such mapping: English (United Kingdom)
            // checks nothing unless a supported language has exactly that display name.
            var isChecked = (language == supportedLanguage.DisplayName) ||
                            (language == "English (United States)" &&
                             supportedLanguage.DisplayName == "English");
            // Language entries pass isIncludedInLite as false explicitly, even though the
            // Administration branch around them is marked for Lite.
            var languageMenuItem = new LanguageMenuItem(changeLanguageCommand, isIncludedInLite: false, isChecked: isChecked);
            languageMenu.Add(languageMenuItem);
        }

        // Returned as a plain node collection. SettingsMenuSubItems wraps it in a single MenuGroup
        // inside the Language branch.
        return languageMenu;
    }

    /// <summary>
    /// Builds the Administration contents as seven one-group collections and joins them, so each
    /// section becomes its own MenuGroup. The order is hardware, user management with defaults and
    /// global settings, database, recipe costs and pricing, language, import/export settings, and
    /// external configuration.
    /// </summary>
    private Collection<MenuGroup> SettingsMenuSubItems()
    {
        // Dispenser machine configuration and balance form the first section.
        var menuGroupHardware = new Collection<MenuGroup>
        {
            new MenuGroup(new Collection<MenuNode>
            {
                new MenuItem(dispenserMachineConfigCommand),
                new MenuItem(openBalanceCommand)
            })
        };

        // One group that holds two nested branches followed by one plain item. User Management and
        // Permissions has three entries, Defaults has three, and only the global settings item
        // carries a Lite mark.
        var menuGroupSettings = new Collection<MenuGroup>
        {
            new MenuGroup(new Collection<MenuNode>
            {
                new MenuBranch("UserManagementAndPermissions",
                               () => LiteralsResx.UserManagementAndPermissions,
                               new Collection<MenuGroup>
                               {
                                   new MenuGroup(new Collection<MenuNode>
                                   {
                                       new MenuItem(openUserAdminCommand),
                                       new MenuItem(openGroupAdminCommand),
                                       new MenuItem(openRoleAdminCommand)
                                   })
                               }),
                new MenuBranch("Defaults",
                               () => LiteralsResx.Defaults,
                               new Collection<MenuGroup>
                               {
                                   new MenuGroup(new Collection<MenuNode>
                                   {
                                       new MenuItem(openDefaultQcSettingsCommand),
                                       new MenuItem(openDefaultColorMatchSettingsCommand),
                                       new MenuItem(openDefaultStandardSettingsCommand)
                                   })
                               }),
                new MenuItem(globalSettingsCommand, isIncludedInLite: true)
            })
        };

        // Database administration stands alone in its section.
        var menuGroupDatabase = new Collection<MenuGroup>
        {
            new MenuGroup(new Collection<MenuNode>
            {
                new MenuItem(openDbAdminCommand)
            })
        };

        // Costs, tint strengths and ingredient visibility take the MenuItem default, while price
        // calculation and dealer margins are marked for Lite.
        var menuGroupRecipes = new Collection<MenuGroup>
        {
            new MenuGroup(new Collection<MenuNode>
            {
                new MenuItem(editCostsCommand),
                new MenuItem(editTintStrengthsCommand),
                new MenuItem(editIngredientVisibilityCommand),
                new MenuItem(priceCalculationCommand, isIncludedInLite: true),
                new MenuItem(dealerMarginsCommand, isIncludedInLite: true)
            })
        };
        // GetLanguageMenuItems runs here, while the Administration menu is being built. Each
        // entry's isChecked value is therefore worked out once per build, from the culture at that
        // moment.
        var menuGroupLanguage = new Collection<MenuGroup>
        {
            new MenuGroup(new Collection<MenuNode>
            {
                new MenuBranch("Language",
                               () => LiteralsResx.Language,
                               new Collection<MenuGroup>
                                   { new MenuGroup(GetLanguageMenuItems()) })
            })
        };
        // Import/export settings and recipe search configuration share one section.
        var menuGroupSettingsImportExport = new Collection<MenuGroup>
        {
            new MenuGroup(new Collection<MenuNode>
            {
                new MenuItem(openImportExportSettingsCommand),
                new MenuItem(openRecipeSearchConfigurationCommand)
            })
        };

        // The External branch holds the five external configuration commands in a single group.
        var menuGroupSettingsExternal = new Collection<MenuGroup>
        {
            new MenuGroup(new Collection<MenuNode>
            {
                new MenuBranch("External",
                               () => LiteralsResx.External,
                               new Collection<MenuGroup>
                               {
                                   new MenuGroup(new Collection<MenuNode>
                                   {
                                       new MenuItem(openExternalRecipeConfigurationTalmeviaCommand),
                                       new MenuItem(openExternalQcConfigurationTalmeviaCommand),
                                       new MenuItem(openExternalQcConfigurationDravavoCommand),
                                       new MenuItem(openExternalRecipeConfigurationLanletixCommand),
                                       new MenuItem(openExternalQcConfigurationIxranoCommand)
                                   })
                               })
            })
        };

        // Concat keeps the order of the seven sources. ToList turns the result into a list, which
        // the new Collection wraps. Each source adds exactly one group, so the result has seven
        // groups.
        return new Collection<MenuGroup>(menuGroupHardware
                                         .Concat(menuGroupSettings)
                                         .Concat(menuGroupDatabase)
                                         .Concat(menuGroupRecipes)
                                         .Concat(menuGroupLanguage)
                                         .Concat(menuGroupSettingsImportExport)
                                         .Concat(menuGroupSettingsExternal)
                                         .ToList());
    }

    private Collection<MenuGroup> MyAccountMenuSubItems()
    {
        // A single group: the Test branch first, then password change, default group change, user
        // settings, interface reset, print options and logout. The Test branch's title delegate
        // returns the fixed text Test rather than a localized literal.
        var menuGroupHardware = new Collection<MenuGroup>
        {
            new MenuGroup(new Collection<MenuNode>
            {
                new MenuBranch("Test",
                               () => "Test", new Collection<MenuGroup>
                               {
                                   new MenuGroup(new Collection<MenuNode>
                                   {
                                       new MenuItem(playgroundCommand, isIncludedInLite: true),
                                       new MenuItem(deleteColorQualityDefaultTemplateCommand,
                                                    isIncludedInLite: false),
                                       new MenuItem(deleteColorQualityDefaultReportTemplateCommand,
                                                    isIncludedInLite: false)
                                   })
                               }),
                new MenuItem(changePasswordCommand),
                new MenuItem(changeDefaultGroupCommand),
                new MenuItem(openUserSettingsCommand),
                new MenuItem(resetUserInterfaceCommand),
                new MenuItem(openPrintOptionsCommand),
                new MenuItem(tryLogoutCommand, false, null, true)
            })
        };
        // The logout entry is always the last item of the only group in this menu.
        return menuGroupHardware;
    }
}
