/*
 * Drives the rich-client login screen: it loads saved database connections, keeps one selected,
 * and applies that selection as the user's current database before login checks run. Selecting a
 * connection clones the stored entry and starts a background task that loads its saved credentials
 * and tries to set it as the user connection. That task falls back through alternative
 * authentication variants, waits for the login sub-process tasks, then writes JWT, connection and
 * URL settings and compares database and assembly versions. The manage-connections view model
 * raises events that reload or reselect connections here, and Dispose detaches from them. Commands
 * create a database, validate connections, switch license type and check SQL Server and content
 * compatibility.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Auth.Abstractions.ExternalApiV1.DataContracts;
using Selratia.Auth.Abstractions.InternalApiV1.Interfaces;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Biz.AppState.Connection;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Extensions;
using Selratia.Domain.FileEntities.Settings;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Framework.Time;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;
using Selratia.Services.Legacy.Auth;
using Selratia.Startup.Common.Abstractions;
using Selratia.Ui.Commands;
using Selratia.Ui.Login.Models;
using Selratia.Ui.Login.ViewModels;
using Selratia.Ui.Modal.ViewModels;
using ObriLin.Core.Commands;
using ObriLin.Core.MessageBox;
using MessageBoxButtons = ObriLin.Core.MessageBox.MessageBoxButtons;
using ObriLin.Core.Notification;
using ObriLin.Core.Routing;
using ObriLin.Core.Serialization;

namespace Selratia.Ui.Forms.Login;

/// <summary>
/// Rich-client login view model exposed under the "login" route; it adds local database connection
/// handling on top of LoginViewModel.
/// </summary>
[RamphastosRouting("login")]
public class RichClientLoginViewModel : LoginViewModel
{
    private readonly CreateDatabaseCommand createDbCommand;

    private readonly UpgradeDatabaseCommand upgradeDbCommand;

    private readonly IColibriDbConnectionFactory colibriDbConnectionFactory;

    private readonly IDbConnectionFileRepository dbConnectionFileRepository;

    private readonly IColibriDbConnectionStringBuilder colibriDbConnectionStringBuilder;

    private readonly IConfigurationManager configurationManager;

    private readonly IColibriDbConnectionValidator connectionValidator;

    private readonly IDatabaseConnectionService databaseConnectionService;

    private readonly IColibriDbConnectionDtoConverter colibriDbConnectionDtoConverter;

    private readonly ILocalSettingsWriteService localSettingsWriteService;

    private readonly IColibriRichClientJwtService colibriRichClientJwtService;

    private readonly IApplicationRichClient applicationRichClient;

    private readonly IAllConcernsMigrationService allConcernsMigrationService;

    private readonly INullPrincipalFactory nullPrincipalFactory;

    private readonly IColibriRichClientLicenseTypeSwitcher licenseTypeSwitcher;

    private readonly IDatabaseContentCheck databaseContentCheck;

    /// <summary>
    /// Clone of the list entry for the current selection, so changes to it do not alter
    /// colibriDbConnectionDtos until the list is saved.
    /// </summary>
    private ColibriDbConnection selectedColibriDbConnectionDto;

    /// <summary>
    /// Connections as loaded from dbConnectionFileRepository; order matters, since the first entry
    /// is the fallback selection and CreateDatabaseCommand puts a new database at index 0.
    /// </summary>
    private IList<ColibriDbConnection> colibriDbConnectionDtos = new List<ColibriDbConnection>();

    private bool isActiveDirectoryLogin;
    private LicenseTypeUiModel currentLicenseTypeSwitch;

    /// <summary>
    /// Builds a new list of UI models from colibriDbConnectionDtos on each read, so callers get a
    /// snapshot and must be told to re-read via OnPropertyChanged("Connections").
    /// </summary>
    public override IReadOnlyCollection<DatabaseConnectionUiModel> Connections => colibriDbConnectionDtos.Select(delegate(ColibriDbConnection colibriDbConnectionDto)
    {
        ColibriDbConnection colibriDbConnectionDto2 = colibriDbConnectionDto;
        return new DatabaseConnectionUiModel(colibriDbConnectionDto2);
    }).ToList();

    [RamphastosWatchOnClient]
    public override Guid SelectedDatabaseConnectionOid
    {
        get
        {
            return selectedDatabaseConnectionOid;
        }
        set
        {
            // The field is stored first so the lookup below matches against the new Oid.
            SetValue(ref selectedDatabaseConnectionOid, value, "SelectedDatabaseConnectionOid");
            ClearErrorBoxViewModel();
            // If no entry has this Oid, for example Guid.Empty, the previous
            // SelectedColibriDbConnectionDto and its credentials stay in place.
            ColibriDbConnection colibriDbConnectionDto = colibriDbConnectionDtos.FirstOrDefault((ColibriDbConnection i) => i.Oid == selectedDatabaseConnectionOid);
            if (colibriDbConnectionDto != null)
            {
                // Assigning the clone starts SetCurrentConnection in the background; see the
                // private setter below.
                SelectedColibriDbConnectionDto = ColibriDbConnectionDtoFactory.Clone(colibriDbConnectionDto);
            }
            OnPropertyChanged("IsASelectedConnection");
        }
    }

    protected override bool CanBypassSingleSignOn => true;

    /// <summary>
    /// Button chosen in the incompatible SQL Server message box; null means no answer yet, and
    /// CheckSqlServerVersion polls it.
    /// </summary>
    private MessageBoxButton? WrongSqlServerVersionResponseState { get; set; }

    [DoNotSerializeToUi]
    private ColibriDbConnection SelectedColibriDbConnectionDto
    {
        get
        {
            return selectedColibriDbConnectionDto;
        }
        set
        {
            // Task.Run starts SetCurrentConnection without awaiting it, so the setter returns at
            // once and any failure is handled inside that method.
            SetValue(ref selectedColibriDbConnectionDto, value, "SelectedColibriDbConnectionDto");
            Task.Run(() => SetCurrentConnection());
        }
    }

    /// <summary>
    /// Background work for a new selection: load its saved user name, password and login mode, then
    /// apply it as the current connection. Because no caller awaits this task, every exception is
    /// caught, logged and shown in the error box. A failure while showing the error box is
    /// swallowed so nothing escapes the task.
    /// </summary>
    private async Task SetCurrentConnection()
    {
        try
        {
            // Read once into a local so later changes to the selection do not affect this run.
            ColibriDbConnection dto = SelectedColibriDbConnectionDto;
            LoadCredentialsFromConnection(dto);
            await TrySetConnectionIfRequiredAsync();
            await Task.Delay(TimeSpan.FromMilliseconds(200.0));
        }
        catch (Exception ex)
        {
            Logger.Error("Error while setting the current connection.", ex);
            try
            {
                ShowErrorBoxViewModel(ex.Message);
            }
            catch
            {
            }
        }
    }

    /// <summary>
    /// Using this method to set password and user name from the given
    /// connection as the ColibriDbConnection has the users password stored internally
    /// </summary>
    private void LoadCredentialsFromConnection(ColibriDbConnection dto)
    {
        // Empty strings are used instead of null for missing values, and a null connection clears
        // all three fields.
        if (dto != null)
        {
            UserName = ((!string.IsNullOrEmpty(dto.ColibriUserId)) ? dto.ColibriUserId : "");
            Password = ((!string.IsNullOrEmpty(dto.GetColibriDecryptedPassword())) ? dto.GetColibriDecryptedPassword() : "");
            IsActiveDirectoryLogin = dto.UseWindowsIdentityForColibriLogin;
        }
        else
        {
            UserName = "";
            Password = "";
            IsActiveDirectoryLogin = false;
        }
    }

    /// <summary>
    /// Runs createDbCommand and maps its result to three outcomes. Success with a value returns
    /// that connection. Success without a value returns null silently. Failure shows the command's
    /// message, logs a warning and returns null. Callers therefore see null both for "nothing
    /// created" and for errors.
    /// </summary>
    private IReadonlyColibriDbConnection CreateDatabase()
    {
        ICommandResult<IReadonlyColibriDbConnection> result = createDbCommand.Execute();
        IReadonlyColibriDbConnection value = result.Result;
        if (result.Success && value != null)
        {
            return value;
        }
        if (result.Success && value == null)
        {
            return null;
        }
        RamphastosMessageBox.Show(result.Message, "", MessageBoxButtons.Ok);
        Logger.WarnFormat("Could not Create Database, reason: '{0}.", result.Message);
        return null;
    }

    /// <summary>
    /// Sets the backing field directly, so unlike the protected setter below it raises no
    /// property-change notification.
    /// </summary>
    public void SetIsActiveDirectoryLogin(bool value)
    {
        isActiveDirectoryLogin = value;
    }

    public override bool IsActiveDirectoryLogin
    {
        get
        {
            return isActiveDirectoryLogin;
        }
        protected set
        {
            SetValue(ref isActiveDirectoryLogin, value, "IsActiveDirectoryLogin");
        }
    }

    /// <summary>
    /// Keeps the services that only the rich client needs, marks the view model as not the web
    /// case, and subscribes to the manage-connections events. The cast with "as" yields null when
    /// the given instance is not a ManageConnectionsViewModel; then no events are wired and the
    /// later null checks skip that view model.
    /// </summary>
    public RichClientLoginViewModel(IObjectFactory objectFactory, IVersionHelper versionHelper, IColibriLogger logger, DisclaimerViewModel disclaimerViewModel, PrivacyStatementViewModel privacyStatementViewModel, ModalStackViewModel modalStackViewModel, IObjectFactory factory, IAppType appType, OpenThirdPartyLicensesFromLoginCommand openThirdPartyLicensesCommand, OpenAdditionalInformationCommandFromLoginCommand openAdditionalInformationCommand, ISamlSsoConfiguration samlSsoConfiguration, ISamlService samlService, IEulaService eulaService, IUserState userState, IUserDbConnection userDbConnection, IHttpPrincipalProvider principalProvider, IAadb2cConfiguration aadb2cConfiguration, IColibriClassicUi classicUi, INullPrincipalFactory nullPrincipalFactory, IManageConnectionsViewModel manageConnectionsViewModel, CreateDatabaseCommand createDbCommand, UpgradeDatabaseCommand upgradeDbCommand, IColibriDbConnectionFactory colibriDbConnectionFactory, IDbConnectionFileRepository dbConnectionFileRepository, IColibriDbConnectionStringBuilder colibriDbConnectionStringBuilder, IConfigurationManager configurationManager, IColibriDbConnectionValidator connectionValidator, IDatabaseConnectionService databaseConnectionService, IColibriDbConnectionDtoConverter colibriDbConnectionDtoConverter, ILocalSettingsWriteService localSettingsWriteService, IColibriRichClientJwtService colibriRichClientJwtService, IApplicationRichClient applicationRichClient, IAllConcernsMigrationService allConcernsMigrationService, IColibriRichClientLicenseTypeSwitcher licenseTypeSwitcher, IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider, IDatabaseContentCheck databaseContentCheck)
        : base(versionHelper, logger, disclaimerViewModel, privacyStatementViewModel, modalStackViewModel, factory, appType, openThirdPartyLicensesCommand, openAdditionalInformationCommand, samlSsoConfiguration, samlService, eulaService, userState, userDbConnection, principalProvider, aadb2cConfiguration, classicUi, nullPrincipalFactory, colibriClaimsPrincipalProvider, objectFactory)
    {
        this.nullPrincipalFactory = nullPrincipalFactory;
        this.createDbCommand = createDbCommand;
        this.upgradeDbCommand = upgradeDbCommand;
        this.colibriDbConnectionFactory = colibriDbConnectionFactory;
        this.dbConnectionFileRepository = dbConnectionFileRepository;
        this.colibriDbConnectionStringBuilder = colibriDbConnectionStringBuilder;
        this.configurationManager = configurationManager;
        this.connectionValidator = connectionValidator;
        this.databaseConnectionService = databaseConnectionService;
        this.colibriDbConnectionDtoConverter = colibriDbConnectionDtoConverter;
        this.localSettingsWriteService = localSettingsWriteService;
        this.colibriRichClientJwtService = colibriRichClientJwtService;
        this.applicationRichClient = applicationRichClient;
        this.allConcernsMigrationService = allConcernsMigrationService;
        this.licenseTypeSwitcher = licenseTypeSwitcher;
        this.databaseContentCheck = databaseContentCheck;
        base.IsWebCase = false;
        base.ManageConnectionsViewModel = manageConnectionsViewModel as ManageConnectionsViewModel;
        if (base.ManageConnectionsViewModel != null)
        {
            base.ManageConnectionsViewModel.ConnectionsChanged += OnConnectionChanged;
            base.ManageConnectionsViewModel.SelectionChanged += OnSelectionChanged;
        }
    }

    /// <summary>
    /// Reloads connections from the file repository and picks one, in this order. First, the entry
    /// whose display name equals the argument. Second, an entry marked IsLastConnection; if several
    /// are marked, the last one in the list wins. Third, the first entry, but only when the current
    /// selection is still Guid.Empty. Example: for entries A and B with no name given, nothing
    /// marked and no prior selection, A is chosen.
    /// </summary>
    public void InitDatabaseConnections(string selectedConnectionNameOrEmpty)
    {
        Guid guid = Guid.Empty;
        colibriDbConnectionDtos = dbConnectionFileRepository.LoadConnections(base.RamphastosCancellationToken);
        OnPropertyChanged("Connections");
        if (!string.IsNullOrEmpty(selectedConnectionNameOrEmpty))
        {
            ColibriDbConnection colibriDbConnectionDto = colibriDbConnectionDtos.FirstOrDefault((ColibriDbConnection c) => c.GetDisplayName() == selectedConnectionNameOrEmpty);
            if (colibriDbConnectionDto != null)
            {
                // Returns here so a matching name overrides any IsLastConnection flag.
                SelectedDatabaseConnectionOid = colibriDbConnectionDto.Oid;
                return;
            }
        }
        foreach (ColibriDbConnection colibriDbConnectionDto2 in colibriDbConnectionDtos)
        {
            if (colibriDbConnectionDto2.IsLastConnection)
            {
                guid = colibriDbConnectionDto2.Oid;
            }
        }
        if (guid != Guid.Empty)
        {
            SelectedDatabaseConnectionOid = guid;
        }
        if (SelectedDatabaseConnectionOid == Guid.Empty && colibriDbConnectionDtos.Count > 0)
        {
            SelectedDatabaseConnectionOid = colibriDbConnectionDtos[0].Oid;
        }
    }

    /// <summary>
    /// Applies the selected connection to base.UserDbConnection, then waits for the login
    /// sub-processes and writes local settings. With no selection it clears the stored key and
    /// stops. A web-access connection is set without a check. Otherwise the connection is tried as
    /// configured, then as the factory's trusted variant built from the same string, then with SQL
    /// Server authentication. The first that passes CheckConnectionAsync is set, and an exception
    /// is thrown when all three fail.
    /// </summary>
    protected override async Task TrySetConnectionIfRequiredAsync(CancellationToken ct = default(CancellationToken))
    {
        if (SelectedColibriDbConnectionDto == null)
        {
            Logger.Info("There is no connection set yet.");
            UserDbConnectionRichClientKeeper.ClearCurrentConnectionKey();
            return;
        }
        IReadonlyColibriDbConnection correspondingColibriDbConnection = colibriDbConnectionDtoConverter.Convert(SelectedColibriDbConnectionDto);
        string currentConnectionString = correspondingColibriDbConnection.ConnectionString;
        // The key is set from the connection string before any check, so it also holds when the
        // check fails or throws later.
        UserDbConnectionRichClientKeeper.SetCurrentConnectionKey(currentConnectionString);
        // When the builder returned its error string, no connection is set here, but the
        // background block below still runs.
        if (currentConnectionString != colibriDbConnectionStringBuilder.GetConnectionStringError())
        {
            if (SelectedColibriDbConnectionDto.IsWebAccessConnection())
            {
                base.UserDbConnection.TrySetColibriDbConnection(correspondingColibriDbConnection);
            }
            else
            {
                if ((await databaseConnectionService.CheckConnectionAsync(correspondingColibriDbConnection, ct).ConfigureAwait(false)).Item1)
                {
                    base.UserDbConnection.TrySetColibriDbConnection(correspondingColibriDbConnection);
                }
                else
                {
                    ColibriDatabaseConnection databaseConnection = colibriDbConnectionFactory.CreateTrustedFromConnectionString(currentConnectionString);
                    var (flag, value) = await databaseConnectionService.CheckConnectionAsync(databaseConnection, ct).ConfigureAwait(false);
                    if (flag)
                    {
                        base.UserDbConnection.TrySetColibriDbConnection(databaseConnection);
                    }
                    else
                    {
                        databaseConnection = colibriDbConnectionFactory.CreateWithSqlServerAuthFromConnectionString(currentConnectionString);
                        (flag, value) = await databaseConnectionService.CheckConnectionAsync(databaseConnection, ct).ConfigureAwait(false);
                        if (!flag)
                        {
                            throw new Exception("Connection failed.");
                        }
                        base.UserDbConnection.TrySetColibriDbConnection(databaseConnection);
                    }
                }
            }
        }
        // Runs on the thread pool and skips all work for an empty connection string or a
        // web-access connection. It polls every 200 ms until applicationRichClient publishes
        // RequiredForLoginSubProcessTasks, awaits those tasks, and leaves the loop only when all
        // of them run or RamphastosCancellationToken is cancelled. A cancelled ct makes the delays
        // throw instead.
        await Task.Run(async delegate
        {
            if (string.IsNullOrWhiteSpace(currentConnectionString) || correspondingColibriDbConnection.IsWebAccessConnection)
            {
                return;
            }
            while (!base.RamphastosCancellationToken.IsCancellationRequested)
            {
                if (applicationRichClient.RequiredForLoginSubProcessTasks == null)
                {
                    await Task.Delay(TimeSpan.FromMilliseconds(200.0), ct);
                    continue;
                }
                await applicationRichClient.RequiredForLoginSubProcessTasks.ConfigureAwait(false);
                if (applicationRichClient.AllRequiredForLoginSubProcessTasksRunning)
                {
                    break;
                }
                await Task.Delay(TimeSpan.FromMilliseconds(200.0), ct);
            }
            string platform = correspondingColibriDbConnection.GetPlatform();
            JwtOptionsDto jwtOptionsFromConfigFileOrDefault = colibriRichClientJwtService.GetJwtSettingsFromConfigFileOrDefault(platform, false);
            // All thirteen writes start together and the block continues only after every one
            // finishes; one failure faults the whole WhenAll.
            await Task.WhenAll(localSettingsWriteService.OverrideJwtOptionsAsync(jwtOptionsFromConfigFileOrDefault, ct), localSettingsWriteService.OverrideDatabaseConnectionAsync(correspondingColibriDbConnection, ct), localSettingsWriteService.OverrideColorHubDatabaseConnectionAsync(correspondingColibriDbConnection, ct), localSettingsWriteService.OverrideBrandAndDesignDatabaseConnectionAsync(correspondingColibriDbConnection, ct), localSettingsWriteService.OverrideEvaluationDatabaseConnectionAsync(correspondingColibriDbConnection, ct), localSettingsWriteService.OverrideColorHubBackendUrlAsync(applicationRichClient.ExternalUrlColorHubBackend, ct), localSettingsWriteService.OverrideColorHubFrontendUrlAsync(applicationRichClient.ExternalUrlColorHubFrontend, ct), localSettingsWriteService.OverrideBrandAndDesignBackendUrlAsync(applicationRichClient.ExternalUrlBrandAndDesignBackend, ct), localSettingsWriteService.OverrideBrandAndDesignFrontendUrlAsync(applicationRichClient.ExternalUrlBrandAndDesignFrontend, ct), localSettingsWriteService.OverridePlatformServicesBackendUrlAsync(applicationRichClient.ExternalUrlPlatformServicesBackend, ct), localSettingsWriteService.OverridePlatformServicesFrontendUrlAsync(applicationRichClient.ExternalUrlPlatformServicesFrontend, ct), localSettingsWriteService.OverrideEvaluationBackendUrlAsync(applicationRichClient.ExternalUrlEvaluationBackend, ct), localSettingsWriteService.OverrideEvaluationFrontendUrlAsync(applicationRichClient.ExternalUrlEvaluationFrontend, ct));
            // Runs after the settings are written, so the version comparison sees the updated
            // connection settings.
            await allConcernsMigrationService.CompareDbToAssemblyVersionAsync(correspondingColibriDbConnection, ct);
        }, ct);
    }

    /// <summary>
    /// Saves clones of all connections with the IsLastConnection flags updated. The entry whose
    /// built connection string equals the active user connection is marked last and stamped with
    /// UTC and local times, and every other entry is unmarked. Entries with no connection string
    /// are logged and left out of the saved list. Afterwards the manage-connections view model is
    /// told to reload.
    /// </summary>
    protected override async Task UpdateDatabaseConnectionsAsync()
    {
        List<ColibriDbConnection> list = new List<ColibriDbConnection>();
        string userId = UserState.GetUserId();
        foreach (ColibriDbConnection item in colibriDbConnectionDtos)
        {
            ColibriDbConnection colibriDbConnectionDto = ColibriDbConnectionDtoFactory.Clone(item);
            string oldConnectionString = colibriDbConnectionStringBuilder.CreateConnectionString(colibriDbConnectionDto);
            if (string.IsNullOrEmpty(oldConnectionString))
            {
                Logger.WarnFormat("Strange connection with OID: {0}. No ConnectionString available. --> Ignore this connection.", colibriDbConnectionDto.Oid);
                colibriDbConnectionDto.IsLastConnection = false;
                continue;
            }
            if (oldConnectionString.Equals(base.UserDbConnection.ReadonlyColibriDbConnection?.ConnectionString))
            {
                colibriDbConnectionDto.IsLastConnection = true;
                colibriDbConnectionDto.LastConnectionDateTime = DateTime.UtcNow;
                colibriDbConnectionDto.LastConnectionLocalDateTime = DateTime.Now;
                string text = item.GetColibriDecryptedPassword();
                // The stored password is replaced with the one typed only when UpdateConnection is
                // set, the saved user id matches the current user ignoring case, a password was
                // saved before, and the typed one differs from it.
                if (base.UpdateConnection && userId.ToLower().Equals((item.ColibriUserId ?? "").ToLower()) && !string.IsNullOrEmpty(item.GetColibriDecryptedPassword()) && !base.Password.Equals(text))
                {
                    colibriDbConnectionDto.SetColibriDecryptedPassword(base.Password);
                }
            }
            else
            {
                colibriDbConnectionDto.IsLastConnection = false;
            }
            list.Add(colibriDbConnectionDto);
        }
        await dbConnectionFileRepository.SaveConnectionsAsync(list, base.RamphastosCancellationToken).ConfigureAwait(continueOnCapturedContext: false);
        if (base.ManageConnectionsViewModel != null)
        {
            await base.ManageConnectionsViewModel.ReloadConnectionsAsync().ConfigureAwait(continueOnCapturedContext: false);
        }
    }

    /// <summary>
    /// Creates a database and selects it. The principal is first reset to the null principal, and
    /// the command stops with a message when creation is not allowed or nothing was created. An
    /// existing entry with the same connection string is moved to the front; otherwise the new
    /// connection is converted and inserted at the front. Connections are then saved and the new
    /// entry is selected. Any exception is logged and shown as a generic error.
    /// </summary>
    [RamphastosCommand]
    public async Task CreateDatabaseCommand()
    {
        try
        {
            ClearErrorBoxViewModel();
            UserState.Principal = nullPrincipalFactory.CreateNullPrincipal();
            if (!base.IsCreateDatabaseAllowed)
            {
                RamphastosMessageBox.Show(LiteralsResx.NotAllowed, "", MessageBoxButtons.Ok);
                return;
            }
            IReadonlyColibriDbConnection created = CreateDatabase();
            if (created == null)
            {
                Logger.Info("No database created.");
                return;
            }
            Logger.DebugFormat("New database created '{0}'", created.DisplayName);
            ColibriDbConnection colibriDbConnectionDtoCanBeNull = colibriDbConnectionDtos.FirstOrDefault((ColibriDbConnection i) => colibriDbConnectionStringBuilder.CreateConnectionString(i) == created.ConnectionString);
            if (colibriDbConnectionDtoCanBeNull != null)
            {
                colibriDbConnectionDtos.Remove(colibriDbConnectionDtoCanBeNull);
                colibriDbConnectionDtos.Insert(0, colibriDbConnectionDtoCanBeNull);
            }
            else
            {
                ColibriDbConnection value = colibriDbConnectionDtoConverter.Convert(created);
                colibriDbConnectionDtos.Insert(0, value);
            }
            OnPropertyChanged("Connections");
            // Selecting the new connection loads the user name stored with it, so the name typed
            // before is kept and written back afterwards.
            string userNameBefore = base.UserName;
            await UpdateDatabaseConnectionsAsync().ConfigureAwait(continueOnCapturedContext: false);
            // If no entry's connection string equals the created one, the selection becomes
            // Guid.Empty.
            SelectedDatabaseConnectionOid = colibriDbConnectionDtos.FirstOrDefault((ColibriDbConnection i) => i.GetConnectionString() == created.ConnectionString)?.Oid ?? Guid.Empty;
            UserName = userNameBefore;
        }
        catch (Exception ex)
        {
            Logger.Error("Error in CreateDatabaseCommand.", ex);
            RamphastosMessageBox.Show(LiteralsResx.ERROR, "", MessageBoxButtons.Ok);
        }
    }

    /// <summary>
    /// Runs the upgrade command through TryRunOnUiThread and returns the bool its result carries;
    /// isCorrectVersion stays false unless the delegate has run and set it.
    /// </summary>
    protected override async Task<bool> CheckDbVersionAsync()
    {
        bool isCorrectVersion = false;
        Logger.Debug("We directly may execute the update command.");
        TryRunOnUiThread(delegate
        {
            isCorrectVersion = upgradeDbCommand.Execute().Result;
        });
        return await Task.FromResult(isCorrectVersion);
    }

    /// <summary>
    /// Loads connections with no preferred name, passes ValidateAndCheckConnectionAsync to the
    /// manage-connections view model as its check callback, then calls the legacy service's
    /// InitializeBeforeLogin.
    /// </summary>
    public override async Task InitAsync()
    {
        InitDatabaseConnections("");
        if (base.ManageConnectionsViewModel != null)
        {
            await base.ManageConnectionsViewModel.InitAsync(ValidateAndCheckConnectionAsync).ConfigureAwait(continueOnCapturedContext: false);
        }
        Factory.Create<ILegacyLoginService>().InitializeBeforeLogin();
        Logger.Debug("legacyPostLoginService.InitializeAfterLogin done.");
    }

    /// <summary>
    /// The manage-connections list changed, so reload from the repository and reselect using the
    /// usual fallback order.
    /// </summary>
    private void OnConnectionChanged()
    {
        InitDatabaseConnections("");
    }

    private void OnSelectionChanged(Guid oid)
    {
        SelectedDatabaseConnectionOid = oid;
    }

    /// <summary>
    /// Removes the handlers added in the constructor, so the manage-connections view model no
    /// longer holds a reference to this instance or calls into it after disposal.
    /// </summary>
    public override void Dispose()
    {
        base.Dispose();
        if (base.ManageConnectionsViewModel != null)
        {
            base.ManageConnectionsViewModel.ConnectionsChanged -= OnConnectionChanged;
            base.ManageConnectionsViewModel.SelectionChanged -= OnSelectionChanged;
        }
    }

    /// <summary>
    /// After a fixed 5 s wait, polls every 200 ms until applicationRichClient publishes
    /// RequiredForLoginSubProcessTasks or cancellation is requested. If the tasks never appear, or
    /// they finish without all sub-processes running, an error is shown and login is blocked.
    /// </summary>
    protected override async Task CheckSubProcess()
    {
        await SleepService.WaitAsync(TimeSpan.FromSeconds(5.0), base.RamphastosCancellationToken).ConfigureAwait(continueOnCapturedContext: true);
        while (!base.RamphastosCancellationToken.IsCancellationRequested)
        {
            await Task.Delay(TimeSpan.FromMilliseconds(200.0), base.RamphastosCancellationToken).ConfigureAwait(continueOnCapturedContext: true);
            if (applicationRichClient.RequiredForLoginSubProcessTasks != null)
            {
                break;
            }
        }
        if (applicationRichClient.RequiredForLoginSubProcessTasks == null)
        {
            ReportError(LiteralsResx.ERROR, blockLogin: true);
            Logger.Error("No RequiredForLoginSubProcessTasks found.");
        }
        else
        {
            await applicationRichClient.RequiredForLoginSubProcessTasks.ConfigureAwait(continueOnCapturedContext: true);
            if (!applicationRichClient.AllRequiredForLoginSubProcessTasksRunning)
            {
                ReportError(LiteralsResx.CouldNotStartRequiredSubProcesses, blockLogin: true);
            }
        }
    }

    /// <summary>
    /// Shows the message and sets LoginBlocked to the given flag, which also clears an earlier
    /// block when false is passed.
    /// </summary>
    private void ReportError(string msg, bool blockLogin)
    {
        ShowErrorBoxViewModel(msg);
        base.LoginBlocked = blockLogin;
    }

    /// <summary>
    /// Post-login checks. It logs when not on the thread named "main", then calls
    /// InitializeAfterLogin. For web-access connections it returns true without further checks.
    /// Otherwise an incompatible SQL Server version shows a warning and waits for the user's
    /// answer; the login fails unless the IgnoreWrongSqlServerVersion setting is true. Finally the
    /// database content check runs, and a failure there shows its message and returns false.
    /// </summary>
    protected override async Task<bool> CheckSqlServerVersion()
    {
        if (Thread.CurrentThread.Name != "main")
        {
            Logger.Error("loginCommand is not executing on the main thread. This may lead to problems when starting classic UI elements.");
        }
        Factory.Create<ILegacyLoginService>().InitializeAfterLogin(initializeUip: true);
        Logger.Debug("legacyPostLoginService.InitializeAfterLogin done.");
        if (!base.UserDbConnection.ReadonlyColibriDbConnection.IsWebAccessConnection)
        {
            var (sqlServerCheckResult, connection) = await Factory.Create<ISqlServerVersionCheck>().IsCompatibleAsync().ConfigureAwait(continueOnCapturedContext: true);
            if (!sqlServerCheckResult)
            {
                Logger.ErrorFormat("The used SQL server version is not compatible: '{0}'", connection);
                // Reset before showing the box so an answer from an earlier check cannot end the
                // wait below.
                WrongSqlServerVersionResponseState = null;
                string warning = string.Format(LiteralsResx.IncompatibleSqlServerVersion0, connection);
                RamphastosMessageBox.Show(warning, LiteralsResx.WARNING, MessageBoxButtons.Ok, delegate(MessageBoxButton button)
                {
                    WrongSqlServerVersionResponseState = button;
                });
                // The message box reports through its callback, so this loop polls every 200 ms
                // until the callback stores a button.
                while (!WrongSqlServerVersionResponseState.HasValue)
                {
                    await Task.Delay(TimeSpan.FromMilliseconds(200.0));
                }
                if (!configurationManager.GetSettingAsBool("IgnoreWrongSqlServerVersion", defaultValue: false))
                {
                    ShowErrorBoxViewModel(warning);
                    return false;
                }
            }
            var (isCompatible, message) = await databaseContentCheck.IsCompatibleAsync(Factory.Create<IUserDbConnection>().ReadonlyColibriDbConnection, base.RamphastosCancellationToken).ConfigureAwait(continueOnCapturedContext: false);
            if (!isCompatible)
            {
                RamphastosMessageBox.Show(message, LiteralsResx.WARNING, MessageBoxButtons.Ok);
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// The principal is always replaced by the null principal here.
    /// </summary>
    protected override void UpdateUserPrincipal()
    {
        System.Security.Claims.ClaimsPrincipal claimsPrincipal = nullPrincipalFactory.CreateNullPrincipal();
        UserState.Principal = claimsPrincipal;
    }

    /// <summary>
    /// Callback used by the manage-connections view model. Validation errors are returned as is,
    /// without a connection check. Otherwise the connection check result is returned, and the
    /// principal is reset to the null principal along the way. For a web-access connection, a
    /// message box is shown when that principal lacks RemoteConnectAllowed, but the check result is
    /// still returned unchanged. Cancellation becomes (false, OperationFails), and other exceptions
    /// propagate.
    /// </summary>
    public async Task<Tuple<bool, string>> ValidateAndCheckConnectionAsync(ColibriDbConnection colibriDbConnectionDto, CancellationToken cancellationToken)
    {
        try
        {
            IReadonlyColibriDbConnection readonlyColibriDbConnection = colibriDbConnectionDtoConverter.Convert(colibriDbConnectionDto);
            Tuple<bool, string> tuple = connectionValidator.Validate(colibriDbConnectionDto);
            if (!tuple.Item1)
            {
                Logger.Debug(tuple.Item2);
                return tuple;
            }
            Tuple<bool, string> result = await databaseConnectionService.CheckConnectionAsync(readonlyColibriDbConnection, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
            System.Security.Claims.ClaimsPrincipal claimsPrincipal = nullPrincipalFactory.CreateNullPrincipal();
            UserState.Principal = claimsPrincipal;
            if (readonlyColibriDbConnection.IsWebAccessConnection && !UserState.Principal.HasColibriPermission(Permission.RemoteConnectAllowed))
            {
                RamphastosMessageBox.Show(LiteralsResx.RemoteConnectionNotAllowed, LiteralsResx.INFORMATION, MessageBoxButtons.Ok);
            }
            return result;
        }
        catch (OperationCanceledException ex)
        {
            Logger.Debug(ex);
            return new Tuple<bool, string>(item1: false, LiteralsResx.OperationFails);
        }
    }

    /// <summary>
    /// Switches to the license type with the given name.
    /// </summary>
    [RamphastosCommand]
    public void SwitchLicenseTypeCommand(string name)
    {
        try
        {
            // Any exception from resolving the name or switching is shown and logged under the
            // DomainUi module instead of escaping the command.
            ILicenseTypeSwitch licenseTypeSwitch = LicenseTypeSwitch.FromName(name);
            licenseTypeSwitcher.SwitchTo(licenseTypeSwitch);
        }
        catch (Exception ex)
        {
            ShowErrorAndLogDetails(Logger, ex, Selratia.Domain.Constants.ColibriModule.ColibriModuleEnum.DomainUi, "SwitchLicenseTypeCommand");
        }
    }

    /// <summary>
    /// Provides the list of all available license types as UI-friendly models.
    /// </summary>
    public IReadOnlyCollection<LicenseTypeUiModel> AllLicenseTypes => LicenseTypeSwitch.All.Select((ILicenseTypeSwitch i) => new LicenseTypeUiModel(i.Name, i)).ToList();

    /// <summary>
    /// Represents the currently selected license type switch, which is observable by the UI.
    /// </summary>
    [RamphastosWatchOnClient]
    public LicenseTypeUiModel CurrentLicenseTypeSwitch
    {
        get
        {
            return currentLicenseTypeSwitch;
        }
        set
        {
            SetValue(ref currentLicenseTypeSwitch, value, "CurrentLicenseTypeSwitch");
        }
    }
}
