/*
 * Backs a settings page for the values stored through betaService: port, connection string,
 * Colibri credentials, recipe path overrides, recipe age limit and three penalty weightings. The
 * page also manages the EvmeriaControl Windows service. InitializeAsync loads the stored values,
 * queries the service, checks elevation and settles the port; the client then edits the public
 * properties, and one SetInConfig call writes them all back. Install, uninstall, start and stop go
 * through one administration command, each followed by a status refresh that repopulates the
 * read-only service properties. Outcomes are reported as toasts, and most actions catch exceptions
 * and show and log them instead of rethrowing.
 */
using ObriLin.Core.Commands;
using ObriLin.Core.Serialization;
using System;
using System.Linq;
using System.Security.Principal;
using System.Threading.Tasks;
using Selratia.Framework.DependencyInjection;
using Selratia.Localization.Abstractions;
using Selratia.Domain.Constants;
using Selratia.Domain;
using Selratia.Domain.Commands;
using Selratia.Domain.FileEntities.Settings;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui.Commands;
using Selratia.Framework.Crypto;
using Selratia.Framework.Interfaces;
using Selratia.Domain.Tuples;
using Selratia.Permissions;
using static Selratia.Domain.Constants.ToastModel;
using static Selratia.Domain.Constants.ColibriModule;

namespace Selratia.Ui.Settings.DatabaseSettings.ViewModels;

public class B01SettingsViewModel : ColibriViewModel
{
    private readonly IColibriLogger logger;
    private readonly IConfigurationService configurationService;
    private readonly IWindowsServiceInstallationCommand windowsServiceInstallationCommand;
    private readonly IWindowsServiceStatusCommand windowsServiceStatusCommand;
    private readonly IWindowsServiceUserConfigurationCommand windowsServiceUserConfigurationCommand;
    private readonly IColibriDbConnectionFactory colibriDbConnectionFactory;
    private readonly IBetaService betaService;
    private readonly IObjectFactory objectFactory;
    private bool hasAdminRights;
    private int? port;
    private string connectionString;
    private string colibriUsername;
    private string colibriPassword;
    private string recipeSaveDestinationPathOverride;
    private string recipeSavePathSchemaOverride;
    private int? numberOfDaysWhenRecipeIsTooOldAndCanBeDeleted;
    private double? deltaEPenaltyWeightingOverride;
    private double? batchAdditionPenaltyWeightingOverride;
    private double? metamerismPenaltyWeightingOverride;
    /// <summary>
    /// The service user is editable and is the account used when changing the service account or
    /// granting database access; the four fields after it are display strings filled only by the
    /// status refresh.
    /// </summary>
    private string windowsServiceUser;
    private string windowsServiceName;
    private string isWindowsServiceInstalled;
    private string windowsServiceStartupType;
    private string serviceStatus;

    public B01SettingsViewModel(
        IColibriLogger logger,
        IConfigurationService configurationService,
        IWindowsServiceInstallationCommand windowsServiceInstallationCommand,
        IColibriDbConnectionFactory colibriDbConnectionFactory,
        IBetaService betaService,
        IWindowsServiceStatusCommand windowsServiceStatusCommand,
        IWindowsServiceUserConfigurationCommand windowsServiceUserConfigurationCommand,
        IObjectFactory objectFactory
        )
    {
        this.logger = logger;
        this.configurationService = configurationService;
        this.windowsServiceInstallationCommand = windowsServiceInstallationCommand;
        this.colibriDbConnectionFactory = colibriDbConnectionFactory;
        this.betaService = betaService;
        this.windowsServiceStatusCommand = windowsServiceStatusCommand;
        this.windowsServiceUserConfigurationCommand = windowsServiceUserConfigurationCommand;
        this.objectFactory = objectFactory;

        WatchPropertyChanges = false;

        // Shows the unknown literal until InitializeAsync has queried the service.
        ServiceStatus = LiteralsResx.UNKNOWN;
    }

    public string Title => CustomerLiteralsResx.EvmeriaControl;

    public bool HasAdminRights
    {
        get => hasAdminRights;
        private set => SetValue(ref hasAdminRights, value);
    }

    [RamphastosWatchOnClient]
    public int? Port
    {
        get => port;
        set => SetValue(ref port, value);
    }

    [RamphastosWatchOnClient]
    public string ConnectionString
    {
        get => connectionString;
        set => SetValue(ref connectionString, value);
    }

    [RamphastosWatchOnClient]
    public string ColibriUsername
    {
        get => colibriUsername;
        set => SetValue(ref colibriUsername, value);
    }

    [RamphastosWatchOnClient]
    public string ColibriPassword
    {
        get => colibriPassword;
        // Holds only what the user typed in plain text; it is encoded on save and is never filled
        // from the stored configuration.
        set => SetValue(ref colibriPassword, value);
    }

    /// <summary>
    /// Every permission name is followed by " | ", including the last, so names A and B give "A | B
    /// | "; no permissions give an empty string.
    /// </summary>
    public string RequiredPermissionsString => string.Join(
        string.Empty,
        betaService.GetRequiredPermissions().Select(i => i.Name + " | ")
    );

    [RamphastosWatchOnClient]
    public string RecipeSaveDestinationPathOverride
    {
        get => recipeSaveDestinationPathOverride;
        set => SetValue(ref recipeSaveDestinationPathOverride, value);
    }

    [RamphastosWatchOnClient]
    public string RecipeSavePathSchemaOverride
    {
        get => recipeSavePathSchemaOverride;
        set => SetValue(ref recipeSavePathSchemaOverride, value);
    }

    [RamphastosWatchOnClient]
    public int? NumberOfDaysWhenRecipeIsTooOldAndCanBeDeleted
    {
        get => numberOfDaysWhenRecipeIsTooOldAndCanBeDeleted;
        set => SetValue(ref numberOfDaysWhenRecipeIsTooOldAndCanBeDeleted, value);
    }

    [RamphastosWatchOnClient]
    public double? DeltaEPenaltyWeightingOverride
    {
        get => deltaEPenaltyWeightingOverride;
        set => SetValue(ref deltaEPenaltyWeightingOverride, value);
    }

    [RamphastosWatchOnClient]
    public double? BatchAdditionPenaltyWeightingOverride
    {
        get => batchAdditionPenaltyWeightingOverride;
        set => SetValue(ref batchAdditionPenaltyWeightingOverride, value);
    }

    [RamphastosWatchOnClient]
    public double? MetamerismPenaltyWeightingOverride
    {
        get => metamerismPenaltyWeightingOverride;
        set => SetValue(ref metamerismPenaltyWeightingOverride, value);
    }

    [RamphastosWatchOnClient]
    public string WindowsServiceUser
    {
        get => windowsServiceUser;
        set => SetValue(ref windowsServiceUser, value);
    }

    public string WindowsServiceName
    {
        // A null backing field shows the unknown literal, but the empty string set by the refresh
        // after uninstall or failure is shown as empty.
        get => windowsServiceName ?? LiteralsResx.UNKNOWN;
        private set => SetValue(ref windowsServiceName, value);
    }

    public string IsWindowsServiceInstalled
    {
        get => isWindowsServiceInstalled ?? LiteralsResx.UNKNOWN;
        private set => SetValue(ref isWindowsServiceInstalled, value);
    }

    public string WindowsServiceStartupType
    {
        get => windowsServiceStartupType ?? LiteralsResx.UNKNOWN;
        private set => SetValue(ref windowsServiceStartupType, value);
    }

    public string ServiceStatus
    {
        get => serviceStatus ?? LiteralsResx.UNKNOWN;
        private set => SetValue(ref serviceStatus, value);
    }

    [RamphastosCommand]
    public void RestartAsAdministratorCommand() => StartAsAdministrator();

    [RamphastosCommand]
    public void InstallAutomaticCommand() => InstallAutomatic();

    [RamphastosCommand]
    public void UninstallAutomaticCommand() => UninstallAutomatic();

    [RamphastosCommand]
    public void SetDefaultsCommand() => SetDefaults();

    [RamphastosCommand]
    public void SaveSettingsToConfigurationCommand() => TrySaveSettingsToConfiguration();

    [RamphastosCommand]
    public void DeleteSettingsToConfigurationCommand() => TryDeleteSettingsInConfiguration();

    /// <summary>
    /// The parameter is the service account password; the account name comes from
    /// WindowsServiceUser, not from the command argument.
    /// </summary>
    [RamphastosCommand]
    public async Task ChangeServiceAccountCommand(string s) => await ChangeServiceAccountAsync(s);

    [RamphastosCommand]
    public void GrantDatabaseAccessCommand() => GrantDatabaseAccess();

    /// <summary>
    /// Install, uninstall, start and stop all share ExecuteWindowsServiceAsync and differ only in
    /// the command type passed.
    /// </summary>
    [RamphastosCommand]
    public async Task InstallCommand() => await ExecuteWindowsServiceAsync(WindowsServiceCommandTypeEnum.Install);

    [RamphastosCommand]
    public async Task UninstallCommand() => await ExecuteWindowsServiceAsync(WindowsServiceCommandTypeEnum.Uninstall);

    [RamphastosCommand]
    public async Task StartCommand() => await ExecuteWindowsServiceAsync(WindowsServiceCommandTypeEnum.Start);

    [RamphastosCommand]
    public async Task StopCommand() => await ExecuteWindowsServiceAsync(WindowsServiceCommandTypeEnum.Stop);

    /// <summary>
    /// The order matters: settings are read first, and the last step overwrites the port read
    /// there. It becomes the configured port, or betaService's default when none is stored. For
    /// example, a stored null port ends up as the default port.
    /// </summary>
    public async Task InitializeAsync()
    {
        TryReadSettingsFromConfiguration();
        await GetAndUpdateWindowsServiceStatusAsync().ConfigureAwait(false);
        HasAdminRights = CheckForAdminRights();
        // Reads the configuration a second time only to get the raw port; the other nine outputs
        // are discarded.
        betaService.GetFromConfig(out var defaultPort, out _, out _, out _, out _, out _, out _, out _, out _, out _);
        Port = defaultPort ?? betaService.GetDefaultPort();
    }

    private void StartAsAdministrator()
    {
        // RunElevated returning true ends here; otherwise its message is shown as a permanent
        // error toast.
        if (configurationService.RunElevated(out var message)) return;

        CreateErrorToastr(message);
    }

    private void InstallAutomatic()
    {
    }

    private void UninstallAutomatic()
    {
    }

    /// <summary>
    /// Resets only the port, connection string and credentials; recipe overrides and weightings
    /// keep their current values, and nothing is written to configuration until save.
    /// </summary>
    private void SetDefaults()
    {
        try
        {
            Port = betaService.GetDefaultPort();

            // The default connection string reuses the current user's server, catalog, connection
            // type and the encrypt and trust-certificate flags. It passes empty strings for the
            // four string arguments and null for the last two.
            var currentUserDbConnection = objectFactory.Create<IUserState>().GetCurrentUserDbConnection().ReadonlyColibriDbConnection;
            ColibriDatabaseConnection defaultConnection = colibriDbConnectionFactory.Create(currentUserDbConnection.Server, currentUserDbConnection.Catalog, currentUserDbConnection.GetConnectionType(), "", "", "", "", currentUserDbConnection.Encrypt, currentUserDbConnection.TrustServerCertificate, null, null);
            ConnectionString = defaultConnection.ConnectionString;
            ColibriUsername = "";
            ColibriPassword = "";
        }
        catch (Exception ex)
        {
            ShowErrorAndLogDetails(logger, ex, ColibriModuleEnum.Ui, nameof(SetDefaults));
        }
    }

    /// <summary>
    /// The arguments go to SetInConfig in the same order that GetFromConfig returns them, so any
    /// new setting must be added at the same position in both calls.
    /// </summary>
    private void TrySaveSettingsToConfiguration()
    {
        try
        {
            betaService.SetInConfig(
                Port,
                ConnectionString,
                ColibriUsername,
                string.IsNullOrWhiteSpace(ColibriPassword) ? "" : DiContainer.CreateScoped<IPasswordEncryptor>().EncodePassword(ColibriPassword),
                RecipeSaveDestinationPathOverride,
                RecipeSavePathSchemaOverride,
                NumberOfDaysWhenRecipeIsTooOldAndCanBeDeleted,
                DeltaEPenaltyWeightingOverride,
                BatchAdditionPenaltyWeightingOverride,
                MetamerismPenaltyWeightingOverride
            );

            ShowMessage(LiteralsResx.SuccessfullySaved, LiteralsResx.Success);
        }
        catch (Exception ex)
        {
            ShowErrorAndLogDetails(logger, ex, ColibriModuleEnum.Ui, nameof(TrySaveSettingsToConfiguration));
        }
    }

    /// <summary>
    /// Writes null or empty values for every setting, then reads them back so the form shows what
    /// is now stored rather than the old edits.
    /// </summary>
    private void TryDeleteSettingsInConfiguration()
    {
        try
        {
            betaService.SetInConfig(null, "", "", "","", "", null, null, null, null);
            TryReadSettingsFromConfiguration();
        }
        catch (Exception ex)
        {
            ShowErrorAndLogDetails(logger, ex, ColibriModuleEnum.Ui, nameof(TryDeleteSettingsInConfiguration));
        }
    }

    /// <summary>
    /// Passing the Uninstall type skips the query and shows the service as not installed. A failed
    /// query also shows it as not installed, with an error toast. On an exception the displayed
    /// values are left as they were.
    /// </summary>
    private async Task GetAndUpdateWindowsServiceStatusAsync(WindowsServiceCommandTypeEnum? windowsServiceCommandType = null)
    {
        try
        {
            if (windowsServiceCommandType == WindowsServiceCommandTypeEnum.Uninstall)
            {
                ServiceStatus = "";
                WindowsServiceUser = "";
                WindowsServiceName = "";
                IsWindowsServiceInstalled = "false";
                WindowsServiceStartupType = "";
                return;
            }
            // The query targets the EvmeriaControl service type, the same one used by the install,
            // start/stop and account commands.
            ICommandResult<WindowsServiceStatus> windowsServiceStatusResult = await windowsServiceStatusCommand.ExecuteAsync(new WindowsServiceStatusCommandParameters(WindowsServiceType.EvmeriaControl), RamphastosCancellationToken).ConfigureAwait(false);
            // A failed query is shown as a permanent danger toast and treated as "not installed"
            // for display.
            if (!windowsServiceStatusResult.Success)
            {
                CreateToastr(windowsServiceStatusResult.Message, LiteralsResx.ERROR, ToastrTypeEnum.Permanent, ToastrMessageTypeEnum.Danger);

                ServiceStatus = "";
                WindowsServiceUser = "";
                WindowsServiceName = "";
                IsWindowsServiceInstalled = "false";
                WindowsServiceStartupType = "";
                return;
            }
            WindowsServiceStatus windowsServiceStatus = windowsServiceStatusResult.Result;
            logger.DebugFormat("Windows service status: '{0}'; '{1}'; '{2}'; '{3}'; '{4}'", windowsServiceStatus.ServiceName, windowsServiceStatus.DisplayName, windowsServiceStatus.StartType, windowsServiceStatus.Status, windowsServiceStatus.Username);
            // Status and start type are shown by their enum names.
            ServiceStatus = windowsServiceStatus.Status.ToString();
            WindowsServiceUser = windowsServiceStatus.Username;
            WindowsServiceName = windowsServiceStatus.ServiceName;
            IsWindowsServiceInstalled = "true";
            WindowsServiceStartupType = windowsServiceStatus.StartType.ToString();
        }
        catch (Exception ex)
        {
            ShowErrorAndLogDetails(logger, ex, ColibriModuleEnum.Ui, nameof(GetAndUpdateWindowsServiceStatusAsync));
        }
    }

    private bool CheckForAdminRights()
    {
        return configurationService.IsElevated;
    }

    private void TryReadSettingsFromConfiguration()
    {
        try
        {
            // The fourth output, the stored password, is discarded and the password box is cleared
            // below, so the encoded value never reaches the form.
            betaService.GetFromConfig(out int? portRead, out string connectionStringRead, out string colibriUsernameRead, out _, out string recipeSaveDestinationPathOverrideTemp, out string recipeSavePathSchemaOverrideTemp, out int? numberOfDaysWhenRecipeIsTooOldAndCanBeDeletedTemp, out double? deltaEPenaltyWeightingOverrideTemp, out double? batchAdditionPenaltyWeightingOverrideTemp, out double? metamerismPenaltyWeightingOverrideTemp);
            Port = portRead;
            ConnectionString = connectionStringRead;
            ColibriUsername = colibriUsernameRead;
            ColibriPassword = "";
            // Null path overrides become empty strings so the text fields are never bound to null;
            // the numeric overrides stay nullable.
            RecipeSaveDestinationPathOverride = recipeSaveDestinationPathOverrideTemp ?? "";
            RecipeSavePathSchemaOverride = recipeSavePathSchemaOverrideTemp ?? "";
            NumberOfDaysWhenRecipeIsTooOldAndCanBeDeleted = numberOfDaysWhenRecipeIsTooOldAndCanBeDeletedTemp;
            DeltaEPenaltyWeightingOverride = deltaEPenaltyWeightingOverrideTemp;
            BatchAdditionPenaltyWeightingOverride = batchAdditionPenaltyWeightingOverrideTemp;
            MetamerismPenaltyWeightingOverride = metamerismPenaltyWeightingOverrideTemp;
        }
        catch (Exception ex)
        {
            ShowErrorAndLogDetails(logger, ex, ColibriModuleEnum.Ui, nameof(TryReadSettingsFromConfiguration));
        }
    }

    private async Task ChangeServiceAccountAsync(string windowsServicePassword)
    {
        try
        {
            // A null password is sent as an empty string.
            ICommandResultBase result = await windowsServiceUserConfigurationCommand.ExecuteAsync(new WindowsServiceUserConfigurationParameters(WindowsServiceType.EvmeriaControl, WindowsServiceUser, windowsServicePassword ?? ""), RamphastosCancellationToken).ConfigureAwait(false);
            if (result.Success) CreateToastr("Successfully changed service account.", LiteralsResx.Success, ToastrTypeEnum.Permanent, ToastrMessageTypeEnum.ToastInfo);
            else CreateErrorToastr(result.Message);
        }
        catch (Exception ex)
        {
            ShowErrorAndLogDetails(logger, ex, ColibriModuleEnum.Ui, nameof(ChangeServiceAccountAsync));
        }
    }

    private void CreateErrorToastr(string message)
    {
        CreateToastr(message, LiteralsResx.ERROR, ToastrTypeEnum.Permanent, ToastrMessageTypeEnum.Danger);
    }

    private void GrantDatabaseAccess()
    {
        // Parses the connection string currently in the form, saved or not, and grants access to
        // the account in WindowsServiceUser.
        ColibriDatabaseConnection databaseConnection = colibriDbConnectionFactory.CreateFromConnectionString(ConnectionString);
        if (configurationService.GrantDatabaseAccess(databaseConnection, WindowsServiceUser, out string message)) CreateToastr("Successfully granted database access.", LiteralsResx.Success, ToastrTypeEnum.Permanent, ToastrMessageTypeEnum.ToastInfo);
        else
        {
            logger.InfoFormat("Could not grant database access: {0}", message);
            CreateErrorToastr(message);
        }
    }

    private async Task ExecuteWindowsServiceAsync(WindowsServiceCommandTypeEnum windowsServiceCommandType)
    {
        try
        {
            ICommandResultBase result = await windowsServiceInstallationCommand.ExecuteAsync(new WindowsServiceAdministrationParameters(WindowsServiceType.EvmeriaControl, windowsServiceCommandType), RamphastosCancellationToken).ConfigureAwait(false);
            // The refresh runs whether or not the command succeeded. The command type is passed so
            // that after an uninstall the display is cleared instead of queried; the result toast
            // follows the refresh.
            await GetAndUpdateWindowsServiceStatusAsync(windowsServiceCommandType).ConfigureAwait(false);
            if (result.Success) CreateToastr(LiteralsResx.Success, LiteralsResx.Success, ToastrTypeEnum.Permanent, ToastrMessageTypeEnum.ToastInfo);
            else CreateErrorToastr(result.Message);
        }
        catch (Exception ex)
        {
            ShowErrorAndLogDetails(logger, ex, ColibriModuleEnum.Ui, nameof(ExecuteWindowsServiceAsync));
        }
    }
}
