/*
 * Stands in for a long list of UI command interfaces and refuses every request made through them.
 * IsEnabled is false, the one CanExecute returns false, and each Execute or ExecuteAsync overload
 * answers with a CommandResult whose success flag is false plus a localized message. Most
 * overloads first write a debug line through the shared LogMessage and carry the "not allowed"
 * text. The IOpenEntityCommandParameters and string overloads skip the log and carry the "not
 * available in this version" text. The two master-standard overloads skip the log and hand back an
 * already completed task. After construction the instance only reads its readonly fields, so one
 * object can answer every interface it implements.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Ui.Commands;
using Selratia.Domain.Tuples;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Commands;

/// <summary>
/// Every interface in this list is met by the same few members below. Calls are told apart only by
/// the parameter type of Execute or ExecuteAsync, so interfaces that share a signature share one
/// implementation and one message.
/// </summary>
public class AlwaysDisabledUiCommand : IDispenserMachineConfigCommand,
                                       IMainMenuCommand,
                                       IOpenBalanceCommand,
                                       IResetUserInterfaceCommand,
                                       IOpenUserAdminCommand,
                                       IOpenGroupAdminCommand,
                                       IOpenRoleAdminCommand,
                                       IOpenDbAdminCommand,
                                       IEditCostsCommand,
                                       IEditTintStrengthsCommand,
                                       IOpenImportExportSettingsCommand,
                                       IOpenRecipeSearchConfigurationCommand,
                                       IOpenPrintOptionsCommand,
                                       IOpenDefaultQcSettingsCommand,
                                       IOpenDefaultColorMatchSettingsCommand,
                                       IOpenDefaultStandardSettingsCommand,
                                       IOpenExternalRecipeConfigurationTalmeviaCommand,
                                       IOpenExternalQcConfigurationTalmeviaCommand,
                                       IOpenExternalQcConfigurationDravavoCommand,
                                       IOpenExternalRecipeConfigurationLanletixCommand,
                                       IOpenExternalQcConfigurationIxranoCommand,
                                       IOpenHelpCommand,
                                       IOpenRegistrationCommand,
                                       IOpenAboutColibriCommand,
                                       INewRecipeFromDefaultCommand,
                                       INewRecipeFromTemplateCommand,
                                       INewRecipeFromTemplateWithSelectionCommand,
                                       IOpenExtendedSearchCommand,
                                       IOpenCorrectRecipeCommand,
                                       INewColorantSetCommand,
                                       IEditColorantSetCommand,
                                       INewCalibrationSubstrateCommand,
                                       IEditCalibrationSubstrateCommand,
                                       IOpenExternalRecipeTalmeviaCommand,
                                       IOpenExternalRecipeLanletixCommand,
                                       INewColorMatchTemplateCommand,
                                       IEditColorMatchTemplateCommand,
                                       INewRecipeReportTemplateCommand,
                                       IEditRecipeReportTemplateCommand,
                                       INewAdvancedRecipeReportTemplateCommand,
                                       IEditAdvancedRecipeReportTemplateCommand,
                                       IOpenBatchRecipeCalculationCommand,
                                       IOpenBatchRecipeUpdateCommand,
                                       IOpenBatchCalculationMonitorCommand,
                                       IOpenProductionAssessmentOldCommand,
                                       INewStandardCommand,
                                       INewStandardFromTemplateCommand,
                                       INewMeasurementCommand,
                                       IEditStandardCommand,
                                       INewStandardTemplateCommand,
                                       IEditStandardTemplateCommand,
                                       INewStandardReportTemplateCommand,
                                       IEditStandardReportTemplateCommand,
                                       INewAdvancedStandardReportTemplateCommand,
                                       IEditAdvancedStandardReportTemplateCommand,
                                       IEditCatalogCommand,
                                       INewSubstrateCommand,
                                       IEditSubstrateCommand,
                                       IOpenTintingCommand,
                                       IOpenManualTintingCommand,
                                       INewCanCommand,
                                       IOpenDispenserLabelConfigCommand,
                                       IOpenDispenserLocalSettingsCommand,
                                       IOpenCanDefaultsCommand,
                                       IOpenPriceUserGroupCommand,
                                       IOpenDispenserSaveSettingsCommand,
                                       IOpenQcLightCommand,
                                       INewQcJobFromTemplateCommand,
                                       IEditQcJobCommand,
                                       IOpenExternalQcJobCommand,
                                       INewQcTemplateCommand,
                                       IEditQcTemplateCommand,
                                       IOpenExternalQcTalmeviaCommand,
                                       IOpenExternalQcDravavoCommand,
                                       INewJobReportTemplateCommand,
                                       IEditJobReportTemplateCommand,
                                       INewAdvancedJobReportTemplateCommand,
                                       IEditAdvancedJobReportTemplateCommand,
                                       IOpenClassicDataBrowserCommand,
                                       IOpenGamutViewerCommand,
                                       IOpenObjectViewerCommand,
                                       IOpenSelveRaImportCommand,
                                       IOpenLargoMatchImportCommand,
                                       IOpenLargoRflImportCommand,
                                       IOpenQtxImportCommand,
                                       IOpenImportCxFCommand,
                                       IOpenImportCxF3Command,
                                       IOpenImatchImportCommand,
                                       IOpenSpectraMagicImportCommand,
                                       IOpenFileConversionCommand,
                                       IOpenExportToolsCommand,
                                       IOpenProductTemplateCalculationClassicCommand,
                                       IOpenDispenserMaintenanceCommand,
                                       IEditCanCommand,
                                       IEditGroupAccessCommand,
                                       IOpenRecipeCommand,
                                       IOpenColormatchTemplateCommand,
                                       IOpenSampleCommand,
                                       IOpenColorantSetCommand,
                                       IOpenQcJobCommand,
                                       IOpenCanDataCommand,
                                       IOpenRecipeReportTemplateCommand,
                                       IOpenStandardReportTemplateCommand,
                                       IOpenQcReportTemplateCommand,
                                       IOpenAdvancedStandardReportTemplateCommand,
                                       IOpenAdvancedJobReportTemplateCommand,
                                       IOpenAdvancedRecipeReportTemplateCommand,
                                       IOpenMelvatiaExportToolCommand,
                                       IEditIngredientVisibilityCommand,
                                       IOpenLiveViewWindowCommand,
                                       INewMasterStandardFromMeasurementCommand,
                                       INewMasterStandardFromTemplateFromMeasurementCommand,
                                       IWindowsServiceInstallationCommand, 
                                       IWindowsServiceStatusCommand, 
                                       IWindowsServiceUserConfigurationCommand,
                                       IInstrumentDataTransferToolsCommand
{
    // Used only by LogMessage; the overloads that skip logging never touch it.
    private readonly IColibriLogger logger;
    // Field initializers run when the instance is constructed, so this text is read from
    // LiteralsResx once and reused for every "not allowed" result.
    private readonly string notAllowed = LiteralsResx.NotAllowed;
    // Read once at construction like the field above, and returned only by the
    // IOpenEntityCommandParameters and string overloads.
    private readonly string notAvailable = LiteralsResx.FunctionalityNotAvailableInThisVersion;

    public AlwaysDisabledUiCommand(IColibriLogger logger)
    {
        this.logger = logger;
    }

    // Fixed at false, so callers that check IsEnabled before running a command never reach the
    // overloads below. A caller that skips the check still gets a failed result, not an exception.
    public bool IsEnabled => false;

    // No label is provided, so the command has no visible text of its own.
    public string DisplayName => string.Empty;

    public string Identifier => "AlwaysDisabledUiCommand";

    // Synchronous, parameterless overload: it logs the refusal and returns a failed result instead
    // of throwing.
    public ICommandResultBase Execute()
    {
        LogMessage();

        return new CommandResult(false, notAllowed);
    }

    // Overload for commands that take the modal stack and main view model. The parameters are
    // never read, so a null argument makes no difference.
    public async Task<ICommandResultBase> ExecuteAsync(IModalStackProviderAndMainViewModel parameters, CancellationToken cancellationToken = default)
    {
        // Task.Delay(0, token) returns a completed task when the token is not cancelled, so the
        // method goes on synchronously. If the token is already cancelled, the returned task is
        // cancelled, and neither the log line nor the result below is produced.
        await Task.Delay(0, cancellationToken);

        LogMessage();

        return new CommandResult(false, notAllowed);
    }

    // One fixed debug message for every overload that calls it. It does not say which interface
    // was invoked.
    private void LogMessage()
    {
        logger.Debug("AlwaysDisabledCommand has been executed. For this application type this is not allowed.");
    }

    // Group-access overload; it refuses in the same way as the parameterless async overload.
    public async Task<ICommandResultBase> ExecuteAsync(EditGroupAccessCommand.GroupAccessCommandParameters parameters, CancellationToken cancellationToken = default)
    {
        await Task.Delay(0, cancellationToken);

        LogMessage();

        return new CommandResult(false, notAllowed);
    }

    // Returns false whatever parameters are passed. The argument is never read.
    public bool CanExecute(EditGroupAccessCommand.GroupAccessCommandParameters contextMenuParameters)
    {
        return false;
    }

    // Open-entity overload. Unlike most overloads it writes no log line and returns the "not
    // available" text. A cancelled token still ends the call early through the delay above.
    public async Task<ICommandResultBase> ExecuteAsync(IOpenEntityCommandParameters parameters, CancellationToken cancellationToken = default)
    {
        await Task.Delay(0, cancellationToken);

        return new CommandResult(false, notAvailable);
    }
    // The string argument is ignored. The method runs synchronously, writes no log and returns the
    // "not available" text.
    public ICommandResultBase Execute(string parameters)
    {
        return new CommandResult(false, notAvailable);
    }

    // Parameterless async overload: the cancellation check, then the log, then the refusal.
    public async Task<ICommandResultBase> ExecuteAsync(CancellationToken cancellationToken = default)
    {
        await Task.Delay(0, cancellationToken);

        LogMessage();

        return new CommandResult(false, notAllowed);
    }

    // Windows service administration overload; the parameters are not read.
    public async Task<ICommandResultBase> ExecuteAsync(WindowsServiceAdministrationParameters parameters, CancellationToken cancellationToken = default)
    {
        await Task.Delay(0, cancellationToken);
        
        LogMessage();

        return new CommandResult(false, notAllowed);
    }

    // This overload's result carries a typed payload, and here it is null (null! only silences the
    // nullable warning). Callers must check the false success flag before reading the
    // WindowsServiceStatus value.
    public async Task<ICommandResult<WindowsServiceStatus>> ExecuteAsync(WindowsServiceStatusCommandParameters parameters,
                                                                          CancellationToken cancellationToken = default)
    {
        await Task.Delay(0, cancellationToken);
        
        LogMessage();

        return new CommandResult<WindowsServiceStatus>(false, notAllowed, null!);
    }
    
    // Same refusal for the service user configuration parameters.
    public async Task<ICommandResultBase> ExecuteAsync(WindowsServiceUserConfigurationParameters parameters, CancellationToken cancellationToken = default)
    {
        await Task.Delay(0, cancellationToken);
        
        LogMessage();

        return new CommandResult(false, notAllowed);
    }

    // No await and no log. The cancellation token is ignored, so a cancelled token still receives
    // a completed task with a failed result. The cast is needed because Task<T> is invariant:
    // without it Task.FromResult would infer Task<CommandResult>, which does not convert to
    // Task<ICommandResultBase>.
    public Task<ICommandResultBase> ExecuteAsync(NewMasterStandardFromMeasurementCommandParameters parameters, CancellationToken cancellationToken = default)
    {
        return Task.FromResult((ICommandResultBase)new CommandResult(false, notAllowed));
    }

    // Same as the overload above, for the variant that starts from a template.
    public Task<ICommandResultBase> ExecuteAsync(NewMasterStandardFromTemplateFromMeasurementCommandParameters parameters, CancellationToken cancellationToken = default)
    {
        return Task.FromResult((ICommandResultBase)new CommandResult(false, notAllowed));
    }

    // Template-based recipe overload; it follows the check, log and refuse pattern of the other
    // async overloads.
    public async Task<ICommandResultBase> ExecuteAsync(NewRecipeFromTemplateCommandParameters parameters, CancellationToken cancellationToken = default)
    {
        await Task.Delay(0, cancellationToken);

        LogMessage();

        return new CommandResult(false, notAllowed);
    }
}
