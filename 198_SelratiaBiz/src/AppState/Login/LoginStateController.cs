/*
 * Runs the application's login and logout as a Stateless state machine whose current state is read
 * from and written to a LoginState object. Public trigger methods fire transitions. Entering
 * LoggedOut saves user settings, writes a logout usage entry, disposes the measurement API and
 * installs a null principal. Entering LoggedInOnlineDb runs the database login: it picks trusted,
 * password, SAML or AAD B2C authorization, sets the principal and language, loads per-user
 * settings, starts measurement initialization, writes local connection settings and records a
 * login usage entry. Failures during that login fire LogOut or LoginError before rethrowing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Claims;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Auth.Abstractions.InternalApiV1.Interfaces;
using Selratia.Auth.Adapters.Facades;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Biz.AppState;
using Selratia.Domain.AppState;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.DbEntities.SystemManagement;
using Selratia.Domain.DbEntities.UserAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Root;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Domain.RepositoryExtensions.Settings;
using Selratia.Domain.Search;
using Selratia.Domain.SpectroAbstraction.Interfaces;
using Selratia.Domain.Tuples;
using Selratia.Framework.Architecture;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Permissions;
using Selratia.Startup.Common.Abstractions;
using Stateless;

namespace Selratia.Biz.AppState.Login
{
    /// <summary>
    /// Holds no state value of its own: the machine reads and writes the current state through
    /// loginState, so the state lives as long as that object does.
    /// </summary>
    public class LoginStateController : ILoginStateController
    {
        /// <summary>
        /// Kept as the concrete LoginState because the constructor casts the injected ILoginState
        /// to it.
        /// </summary>
        private readonly LoginState loginState;
        private readonly IAppType appType;
        private readonly IColibriLoggerSingleton logger;
        private readonly ILoginControllerFactory loginControllerFactory;

        private readonly ISettingsRepository settingsRepository;
        private readonly IMeasurementApiV1 measurementApiV1;
        private readonly IColibriJwtService colibriJwtService;
        private readonly IClassicUserSettings classicUserSettings;
        private readonly ILocalSettingsWriteService localSettingsWriteService;
        private readonly ISamlSsoConfiguration samlSsoConfiguration;
        private readonly IAadb2cConfiguration aadb2CConfiguration;
        private readonly IColibriSamlService samlService;
        private readonly IObjectFactory objectFactory;
        private readonly IColibriUserGroupCache colibriUserGroupCache;

        private readonly IUserRepository userRepository;
        private readonly IAdsConfigurationService adsConfigurationService;
        private readonly IAdsService adsService;
        private readonly IColibriUserGroupRepository colibriUserGroupRepository;
        /// <summary>
        /// Carries the login kind, the SAML response, the AD principal and the credentials used for
        /// every authorization call here. ColibriDbLoginCheckAsync overwrites those credentials.
        /// </summary>
        private readonly IUserDbConnection userDbConnection;
        /// <summary>
        /// Receives the principal and the per-user settings objects that login fills and logout
        /// saves.
        /// </summary>
        private readonly IUserState userState;

        private readonly IColibriUsageRepositoryBizService colibriUsageRepositoryBizService;
        private readonly IClassicBrowserSettings classicBrowserSettings;
        /// <summary>
        /// Each of these services loads and saves one settings object of the current user. The
        /// loads run together in LoadUserSettingsAsync and the saves together in
        /// SaveUserSettingsAsync.
        /// </summary>
        private readonly UiSettingsSaveLoadService uiSettingsSaveLoadService;
        private readonly WidgetSettingsSaveLoadService widgetSettingsSaveLoadService;
        private readonly GroupUserSettingsSaveLoadService groupUserSettingsSaveLoadService;
        private readonly LibraryStateUserSettingsSaveLoadService libraryStateUserSettingsSaveLoadService;
        private readonly AniloxRollerEditorUserSettingsSaveLoadService aniloxRollerEditorUserSettingsSaveLoadService;

        private readonly ThicknessDefinitionEditorUserSettingsSaveLoadService
            thicknessDefinitionEditorUserSettingsSaveLoadService;

        private readonly SearchUserSettingsSaveLoadService searchUserSettingsSaveLoadService;
        private readonly ColorQualityUserSettingsSaveLoadService colorQualityUserSettingsSaveLoadService;

        private readonly AbsorbencyDefinitionEditorUserSettingsSaveLoadService
            absorbencyDefinitionEditorUserSettingsSaveLoadService;

        private readonly SpectrometerSettingsSaveLoadService spectrometerSettingsSaveLoadService;
        private readonly UserImportExportSettingsSaveLoadService userImportExportSettingsSaveLoadService;

        private readonly IWebPlatformSpectroClientState webPlatformSpectroClientState;
        private readonly IStatusRepository statusRepository;

        /// <summary>
        /// Supplies the principal installed on logout in place of the user.
        /// </summary>
        private readonly INullPrincipalFactory nullPrincipalFactory;
        /// <summary>
        /// Maps the authorized principal to a CultureInfo; a null result is replaced by the default
        /// language's culture during login.
        /// </summary>
        private readonly ICultureInfoFactory cultureInfoFactory;
        private readonly IClaimsIdentityFactory claimsIdentityFactory;

        /// <summary>
        /// Assigned in the constructor before ConfigureStateMachine runs; default! only silences
        /// the nullable warning until then.
        /// </summary>
        private StateMachine<AppStates, AppStateTriggers> colibriStateMachine = default!;

        /// <summary>
        /// Stores the dependencies, then builds and configures the machine. That order matters,
        /// because ConfigureStateMachine uses the machine field.
        /// </summary>
        public LoginStateController(
            ILoginState loginState,
            IColibriLoggerSingleton logger,
            IAppType appType,
            ILoginControllerFactory loginControllerFactory,
            IVersionHelper versionHelper,
            ISettingsRepository settingsRepository,
            IUserState userState,
            IMeasurementApiV1 measurementApiV1,
            IColibriJwtService colibriJwtService,
            IClassicUserSettings classicUserSettings,
            ILocalSettingsWriteService localSettingsWriteService,
            ISamlSsoConfiguration samlSsoConfiguration,
            IColibriSamlService samlService,
            IObjectFactory objectFactory,
            IUserRepository userRepository,
            IAdsConfigurationService adsConfigurationService,
            IAdsService adsService,
            IColibriUserGroupRepository colibriUserGroupRepository,
            IUserDbConnection userDbConnection,
            IColibriUsageRepositoryBizService colibriUsageRepositoryBizService,
            IClassicBrowserSettings classicBrowserSettings,
            IAadb2cConfiguration aadb2CConfiguration,
            UiSettingsSaveLoadService uiSettingsSaveLoadService,
            WidgetSettingsSaveLoadService widgetSettingsSaveLoadService,
            GroupUserSettingsSaveLoadService groupUserSettingsSaveLoadService,
            LibraryStateUserSettingsSaveLoadService libraryStateUserSettingsSaveLoadService,
            AniloxRollerEditorUserSettingsSaveLoadService aniloxRollerEditorUserSettingsSaveLoadService,
            ThicknessDefinitionEditorUserSettingsSaveLoadService thicknessDefinitionEditorUserSettingsSaveLoadService,
            SearchUserSettingsSaveLoadService searchUserSettingsSaveLoadService,
            ColorQualityUserSettingsSaveLoadService colorQualityUserSettingsSaveLoadService,
            AbsorbencyDefinitionEditorUserSettingsSaveLoadService absorbencyDefinitionEditorUserSettingsSaveLoadService,
            SpectrometerSettingsSaveLoadService spectrometerSettingsSaveLoadService,
            UserImportExportSettingsSaveLoadService userImportExportSettingsSaveLoadService,
            IWebPlatformSpectroClientState webPlatformSpectroClientState,
            IColibriUserGroupCache colibriUserGroupCache,
            IStatusRepository statusRepository,
            INullPrincipalFactory nullPrincipalFactory,
            ICultureInfoFactory cultureInfoFactory,
            IClaimsIdentityFactory claimsIdentityFactory)
        {
            // A cast, not a conversion: any other ILoginState implementation fails here with
            // InvalidCastException.
            this.loginState = (LoginState)loginState;
            this.logger = logger;
            this.appType = appType;
            this.loginControllerFactory = loginControllerFactory;

            this.settingsRepository = settingsRepository;

            this.measurementApiV1 = measurementApiV1;
            this.colibriJwtService = colibriJwtService;
            this.classicUserSettings = classicUserSettings;
            this.localSettingsWriteService = localSettingsWriteService;
            this.samlSsoConfiguration = samlSsoConfiguration;
            this.aadb2CConfiguration = aadb2CConfiguration;

            this.uiSettingsSaveLoadService = uiSettingsSaveLoadService;
            this.widgetSettingsSaveLoadService = widgetSettingsSaveLoadService;
            this.groupUserSettingsSaveLoadService = groupUserSettingsSaveLoadService;
            this.libraryStateUserSettingsSaveLoadService = libraryStateUserSettingsSaveLoadService;
            this.aniloxRollerEditorUserSettingsSaveLoadService = aniloxRollerEditorUserSettingsSaveLoadService;
            this.thicknessDefinitionEditorUserSettingsSaveLoadService =
                thicknessDefinitionEditorUserSettingsSaveLoadService;
            this.searchUserSettingsSaveLoadService = searchUserSettingsSaveLoadService;
            this.colorQualityUserSettingsSaveLoadService = colorQualityUserSettingsSaveLoadService;
            this.absorbencyDefinitionEditorUserSettingsSaveLoadService =
                absorbencyDefinitionEditorUserSettingsSaveLoadService;
            this.spectrometerSettingsSaveLoadService = spectrometerSettingsSaveLoadService;
            this.userImportExportSettingsSaveLoadService = userImportExportSettingsSaveLoadService;

            this.webPlatformSpectroClientState = webPlatformSpectroClientState;
            this.colibriUserGroupCache = colibriUserGroupCache;
            this.statusRepository = statusRepository;

            this.nullPrincipalFactory = nullPrincipalFactory;
            this.cultureInfoFactory = cultureInfoFactory;
            this.claimsIdentityFactory = claimsIdentityFactory;
            this.samlService = samlService;
            this.objectFactory = objectFactory;
            this.userRepository = userRepository;
            this.adsConfigurationService = adsConfigurationService;
            this.adsService = adsService;
            this.colibriUserGroupRepository = colibriUserGroupRepository;
            this.userDbConnection = userDbConnection;
            this.colibriUsageRepositoryBizService = colibriUsageRepositoryBizService;
            this.classicBrowserSettings = classicBrowserSettings;
            this.userState = userState;


            // Uses external state storage, so every query and transition reads and writes
            // loginState.CurrentState. Immediate firing mode processes a trigger fired from inside
            // an entry action straight away, as a nested transition, instead of queueing it. The
            // catch blocks of DbLoginAsync depend on this when they fire LogOut or LoginError
            // while the LoggedInOnlineDb entry action is still running.
            colibriStateMachine = new StateMachine<AppStates, AppStateTriggers>(
                () => { return loginState.CurrentState; },
                (AppStates state) => { loginState.CurrentState = state; },
                FiringMode.Immediate
            );

            // Must follow the machine's construction; transitions fired before this call would
            // find no configured states.
            ConfigureStateMachine();

            // The version line is written only when the controller is created in the LoggedOut
            // state.
            if (loginState.CurrentState == AppStates.LoggedOut)
            {
                logger.InfoFormat("ApplicationVersionEntry with {0} and application version {1} and Release Date: {2}",
                    appType, versionHelper.SemVer, versionHelper.ReleaseDateTimeUtc.ToShortDateString());
            }
        }

        private void ConfigureStateMachine()
        {
            // Guards against configuring before the constructor has assigned the machine.
            if (colibriStateMachine == null)
            {
                throw new Exception("Init state machine failed.");
            }

            // LoggedOut accepts LicenseError, OnlineLogin and OfflineLogin. Its entry action is
            // async, so every trigger in this class is fired with FireAsync, because Stateless
            // rejects a synchronous Fire when async entry actions are configured. PermitReentry on
            // LogOut means logging out while already logged out runs LoggedOutEntryAsync again,
            // saving settings a second time.
            colibriStateMachine.Configure(AppStates.LoggedOut)
                .Permit(AppStateTriggers.LicenseError, AppStates.LicenseError)
                .Permit(AppStateTriggers.OnlineLogin, AppStates.LoggedInOnlineDb)
                .Permit(AppStateTriggers.OfflineLogin, AppStates.OfflineLoggedInState)
                .OnEntryAsync(async () => { await LoggedOutEntryAsync().ConfigureAwait(true); })
                .PermitReentry(AppStateTriggers.LogOut);

            // As substates of LoggedOut, LicenseError, LoginError and OnlineLoginState inherit its
            // transitions, such as OnlineLogin. IsInState(AppStates.LoggedOut) is also true in
            // each of them.
            colibriStateMachine.Configure(AppStates.LicenseError)
                .SubstateOf(AppStates.LoggedOut)
                .Permit(AppStateTriggers.LogOut, AppStates.LoggedOut);

            // Reached from LoggedIn through the LoginError trigger. A failed login therefore ends
            // in a state that still counts as logged out.
            colibriStateMachine.Configure(AppStates.LoginError)
                .SubstateOf(AppStates.LoggedOut)
                .Permit(AppStateTriggers.LogOut, AppStates.LoggedOut);

            colibriStateMachine.Configure(AppStates.OnlineLoginState)
                .SubstateOf(AppStates.LoggedOut)
                .Permit(AppStateTriggers.LogOut, AppStates.LoggedOut);

            // LoggedIn and its substates accept LogOut and LoginError. Reentry on OnlineLogin
            // makes CanLoginToOnlineDb return true while logged in.
            colibriStateMachine.Configure(AppStates.LoggedIn)
                .Permit(AppStateTriggers.LogOut, AppStates.LoggedOut)
                .Permit(AppStateTriggers.LoginError, AppStates.LoginError)
                .PermitReentry(AppStateTriggers.OnlineLogin);

            // The database login runs as the entry action of LoggedInOnlineDb, with
            // CancellationToken.None because no caller token reaches an entry action. The machine
            // has already switched to this state when the action starts, so
            // IsInState(AppStates.LoggedIn) is true during DbLoginAsync.
            colibriStateMachine.Configure(AppStates.LoggedInOnlineDb)
                .SubstateOf(AppStates.LoggedIn)
                .OnEntryAsync(async () => { await OnlineLogInEntryAsync(CancellationToken.None).ConfigureAwait(true); });
        }

        /// <summary>
        /// Extra action to prepare to go to logoff.
        /// </summary>
        public async Task ToLogoutStateAsync(CancellationToken ct = default)
        {
            // From a logged-in state this moves to LoggedOut and awaits its entry action; from
            // LoggedOut it reenters. A state without a LogOut transition makes FireAsync throw
            // InvalidOperationException, which is why CanToLogoutState exists.
            await colibriStateMachine.FireAsync(AppStateTriggers.LogOut).ConfigureAwait(true);
        }

        public bool CanToLogoutState()
        {
            // CanFire also counts transitions inherited from superstates, so it is true in every
            // state configured above.
            return colibriStateMachine.CanFire(AppStateTriggers.LogOut);
        }

        public async Task LoginToOnlineDbAsync(CancellationToken ct = default)
        {
            // Awaits the whole entry action, so exceptions thrown during DbLoginAsync reach this
            // caller after the error transition has already been fired.
            await colibriStateMachine.FireAsync(AppStateTriggers.OnlineLogin).ConfigureAwait(true);
        }

        public bool CanLoginToOnlineDb()
        {
            return colibriStateMachine.CanFire(AppStateTriggers.OnlineLogin);
        }

        public async Task ToLicenseErrorStateAsync(CancellationToken ct = default)
        {
            // Permitted only from LoggedOut and its substates; from a logged-in state this throws.
            await colibriStateMachine.FireAsync(AppStateTriggers.LicenseError).ConfigureAwait(true);
        }

        public bool CanToLicenseErrorState()
        {
            return colibriStateMachine.CanFire(AppStateTriggers.LicenseError);
        }

        /// <summary>
        /// Fired only from the generic catch in DbLoginAsync while the machine is in
        /// LoggedInOnlineDb, which permits LoginError through its LoggedIn superstate.
        /// </summary>
        private async Task ToLoginErrorStateAsync(CancellationToken ct)
        {
            await colibriStateMachine.FireAsync(AppStateTriggers.LoginError).ConfigureAwait(true);
        }

        /// <summary>
        /// When run as an entry action it gets the default token, so the 30-second timeout below is
        /// the only limit. The user settings are saved before the principal is replaced. If an
        /// OperationCanceledException escapes the save step, disposal and the principal reset are
        /// skipped, and the exception is only logged.
        /// </summary>
        private async Task LoggedOutEntryAsync(CancellationToken cancellationToken = default)
        {
            try
            {
                // The linked source disposes with the using declaration when the method leaves,
                // after all three tasks have been awaited.
                using var cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
                cts.CancelAfter(TimeSpan.FromSeconds(30));
                logger.DebugFormat("LoggedOutEntry... '{0}'", loginState.CurrentState);

                var ct = cts.Token;

                // The three calls are evaluated in order. SaveUserSettingsAsync queues its
                // thread-pool work and returns. SaveLocalUserSettingsAsync has no await, so it
                // runs to completion on this thread before AddLogoutEntryAsync starts. Each call
                // catches its own errors and returns false, so WhenAll normally completes without
                // throwing.
                await Task.WhenAll(
                        SaveUserSettingsAsync(ct),
                        SaveLocalUserSettingsAsync(ct),
                        AddLogoutEntryAsync(ct))
                    .ConfigureAwait(false);
                // Disposed only after the settings and the logout entry are written.
                measurementApiV1.Dispose();
                // Must come after the logout entry, because AddLogoutEntryAsync reads the user id
                // from the current principal.
                userState.Principal = nullPrincipalFactory.CreateNullPrincipal();
                logger.DebugFormat("executing preLoginSequence... '{0}'", loginState.CurrentState);
            }
            catch (OperationCanceledException e)
            {
                logger.Debug(e);
            }
        }

        /// <summary>
        /// If DbLoginAsync throws, the group check is skipped and the exception propagates through
        /// FireAsync to the caller of LoginToOnlineDbAsync.
        /// </summary>
        private async Task OnlineLogInEntryAsync(CancellationToken cancellationToken)
        {
            // try to login
            logger.DebugFormat("executing login to online db... '{0}'", loginState.CurrentState);

            await DbLoginAsync(cancellationToken).ConfigureAwait(true);

            UpdateGroupSettingsIfNeeded();
        }

        /// <summary>
        /// Runs the precondition checks, then authorization, language, settings, status,
        /// measurement start, local settings and usage, in that order. Failures before the try
        /// block propagate without firing any further trigger.
        /// </summary>
        private async Task DbLoginAsync(CancellationToken cancellationToken)
        {
            logger.Info("Trying to login");
            LogDbConnection();

            // Applies only to the Colibri app type on a web-access connection. The
            // RemoteConnectAllowed permission is checked on a freshly created null principal from
            // the object factory, not on the user, since authorization has not happened yet.
            if (appType.IsColibri &&
                userDbConnection.ReadonlyColibriDbConnection.IsWebAccessConnection &&
                !objectFactory.Create<INullPrincipalFactory>().CreateNullPrincipal().HasColibriPermission(Permission.RemoteConnectAllowed))
            {
                throw new RemoteConnectionNotAllowedException();
            }

            // Web deployments refuse to log in when the database schema version does not match.
            if (appType.IsWebCase)
            {
                var schemaVersion = await statusRepository.GetDbVersionAsync(cancellationToken);
                logger.DebugFormat("DB version: '{0}'", schemaVersion);
                if (!schemaVersion.IsSchemaVersionCorrect)
                {
                    logger.InfoFormat("Incorrect DB version: '{0}'", schemaVersion);
                    throw new InvalidDatabaseVersionException();
                }
            }

            try
            {
                // May return null. The principal is stored as returned, and the log below reports
                // by machine state rather than by checking the value.
                var user = await AuthorizeAsync(cancellationToken).ConfigureAwait(true);
                userState.Principal = user;

                var userCultureInfo = cultureInfoFactory.Create(user);

                logger.Debug(colibriStateMachine.IsInState(AppStates.LoggedIn)
                    ? "Principal is now valid"
                    : "Principal returned from authorization is null. This means that something went wrong with authorization.");

                // Language initialization from user settings.
                ColibriLanguage userLang;
                // Without a culture, the default language is used; its CultureInfo feeds the
                // two-letter lookup below.
                if (userCultureInfo == null)
                {
                    var tmpLang = ColibriLanguage.Default();
                    logger.WarnFormat(
                        "Could not find CultureInfo. Using default culture '{0}' instead.", tmpLang);
                    userCultureInfo = tmpLang.GetCultureInfo();
                }

                // For example, a de-DE culture yields TwoLetterISOLanguageName "de", which is
                // passed to ColibriLanguage.FromCodeOrDefault.
                userLang =
                    ColibriLanguage.FromCodeOrDefault(userCultureInfo.TwoLetterISOLanguageName);

                // Only the Colibri app type loads the classic user settings, and it does so before
                // the language is applied.
                if (appType.IsColibri)
                {
                    classicUserSettings.LoadFromDatabase();
                }

                var languageService = objectFactory.Create<ILanguageService19>();
                languageService.SetUserLanguage(userLang);

                // The boolean result is ignored. A failed load is logged inside, and login
                // continues with whatever settings were assigned before the failure.
                await LoadUserSettingsAsync(cancellationToken);

                // Clears the folder access group in memory when the freshly loaded group settings
                // name a group the user does not belong to. Guid.Empty stands for no group.
                if (!user.IsInColibriGroup(userState.GroupSettings.FolderAccessGroupOid))
                {
                    logger.InfoFormat("User is not in the folder access group - reset.");
                    userState.GroupSettings.FolderAccessGroupOid = Guid.Empty;
                }


                // The status object is initialized before the usage entry starts and before
                // measurement startup.
                var statusPoco =
                    objectFactory.Create<IColibriStatusPoco>();
                await statusPoco.AssureInitializationAsync(cancellationToken).ConfigureAwait(true);


                // Started without awaiting so it overlaps the measurement start and the local
                // settings writes; it is awaited near the end. It catches its own errors.
                var loginUsageTask = AddLoginUsageAsync(user, cancellationToken);

                // Web deployments await the spectro client state, then start measurement
                // initialization in the background. Colibri waits 10 seconds before starting it.
                // Neither background task is awaited, so their failures do not fail the login.
                if (appType.IsWebCase)
                {
                    await webPlatformSpectroClientState.InitAsync(cancellationToken);
                    _ = Task.Run(() => measurementApiV1
                        .InitializeAsync(cancellationToken), cancellationToken);
                }
                else if (appType.IsColibri)
                {
                    _ = Task.Run(async () =>
                    {
                        await Task.Delay(TimeSpan.FromSeconds(10), cancellationToken).ConfigureAwait(false);
                        await measurementApiV1
                            .InitializeAsync(cancellationToken).ConfigureAwait(false);
                    }, cancellationToken);
                }

                // Runs only for Colibri on a direct connection, not a web-access one. It writes
                // the JWT options and the same connection into five local settings concurrently;
                // any failure there falls into the generic catch below.
                if (appType.IsColibri && !userDbConnection.ReadonlyColibriDbConnection.IsWebAccessConnection)
                {
                    var jwtSettings = colibriJwtService
                        .GetJwtOptions(userDbConnection.ReadonlyColibriDbConnection.GetPlatform(), false);

                    await Task.WhenAll(
                        localSettingsWriteService.OverrideJwtOptionsAsync(jwtSettings, cancellationToken),
                        localSettingsWriteService.OverrideDatabaseConnectionAsync(userDbConnection.ReadonlyColibriDbConnection, cancellationToken),
                        localSettingsWriteService.OverrideColorHubDatabaseConnectionAsync(userDbConnection.ReadonlyColibriDbConnection, cancellationToken),
                        localSettingsWriteService.OverrideBrandAndDesignDatabaseConnectionAsync(userDbConnection.ReadonlyColibriDbConnection, cancellationToken),
                        localSettingsWriteService.OverrideEvaluationDatabaseConnectionAsync(userDbConnection.ReadonlyColibriDbConnection, cancellationToken));
                }

                // The usage task returns false instead of throwing, so this await does not fail
                // the login.
                await loginUsageTask.ConfigureAwait(false);

                // Reached only when every step above succeeded.
                logger.InfoFormat("Login successful on '{0}'. Trusted connection: {1}.",
                    userDbConnection.ReadonlyColibriDbConnection.DisplayName,
                    userDbConnection.ReadonlyColibriDbConnection.IsTrustedSqlConnection);
            }
            catch (SessionInvalidException)
            {
                // Session and user-facing errors return the machine to LoggedOut, running
                // LoggedOutEntryAsync before the exception is rethrown. These catches must precede
                // the generic one, or it would handle them first.
                await ToLogoutStateAsync(cancellationToken).ConfigureAwait(true);
                throw;
            }
            catch (UserFriendlyException)
            {
                await ToLogoutStateAsync(cancellationToken).ConfigureAwait(true);
                throw;
            }
            catch (Exception e)
            {
                // Any other failure is logged and moves the machine to LoginError, which is still
                // a substate of LoggedOut, before rethrowing.
                logger.Error("Error during login!", e);
                await ToLoginErrorStateAsync(cancellationToken).ConfigureAwait(true);
                throw;
            }
        }

        /// <summary>
        /// The login kind comes from the connection. Trusted connections and user/password logins
        /// share the login controller path, while SAML and AAD B2C each have their own method.
        /// </summary>
        private async Task<ClaimsPrincipal?> AuthorizeAsync(CancellationToken cancellationToken)
        {
            var colibriLoginEnum = userDbConnection.GetLoginEnum();

            logger.DebugFormat("Login Enum during authorization: {0}", colibriLoginEnum);

            switch (colibriLoginEnum)
            {
                case ColibriLoginEnum.TrustedConnection:
                case ColibriLoginEnum.ColibriUserAndPassword:
                    var colibriUserValidation = loginControllerFactory.Create();

                    var user = await colibriUserValidation
                        .AuthorizeAsync(
                            userDbConnection,
                            cancellationToken).ConfigureAwait(true);
                    return user;

                case ColibriLoginEnum.SamlSso:
                    return await SamlLoginAsync(cancellationToken).ConfigureAwait(true);
                case ColibriLoginEnum.AadB2c:
                    return await AdB2CLoginAsync(cancellationToken).ConfigureAwait(true);
                default:
                    // An unknown login kind throws here; DbLoginAsync's generic catch then fires
                    // LoginError.
                    throw new ArgumentOutOfRangeException(nameof(colibriLoginEnum), colibriLoginEnum.ToString());
            }
        }

        /// <summary>
        /// Also true in LicenseError, LoginError and OnlineLoginState, because they are substates
        /// of LoggedOut.
        /// </summary>
        public bool IsLoggedOut()
        {
            return IsInState(AppStates.LoggedOut);
        }

        public bool IsInState(AppStates state)
        {
            return colibriStateMachine.IsInState(state);
        }

        /// <summary>
        /// Returns true only when the repository returned a usage entry. A missing user id returns
        /// false, and repository errors are logged and also return false, so callers never see an
        /// exception.
        /// </summary>
        private async Task<bool> AddLoginUsageAsync(ClaimsPrincipal claimsPrincipal,
            CancellationToken cancellationToken)
        {
            ColibriUsage? cu = null;
            try
            {
                var colibriUserName = claimsPrincipal.UserId();
                if (string.IsNullOrEmpty(colibriUserName))
                {
                    logger.Debug("No user available to write login entry.");
                    return false;
                }

                cu = await colibriUsageRepositoryBizService
                    .AddLoginEntryAsync(colibriUserName, appType, cancellationToken).ConfigureAwait(true);
            }
            catch (Exception e)
            {
                logger.Error("Could not write ColibriUsage login.", e);
            }

            return cu != null;
        }

        /// <summary>
        /// Reads the current principal, so LoggedOutEntryAsync calls it before installing the null
        /// principal. Both the identity name and the user id must be non-empty before an entry is
        /// written.
        /// </summary>
        private async Task<bool> AddLogoutEntryAsync(CancellationToken cancellationToken)
        {
            ColibriUsage? cu = null;
            try
            {
                if (string.IsNullOrEmpty(userState.Principal?.Identity?.Name))
                {
                    return false;
                }

                var colibriUserName = userState.Principal.UserId();
                if (string.IsNullOrEmpty(colibriUserName))
                {
                    logger.Debug("No user available to write logout entry.");
                    return false;
                }

                cu = await colibriUsageRepositoryBizService
                    .AddLogoutEntryAsync(colibriUserName, appType, cancellationToken).ConfigureAwait(true);
                // A null result would throw on cu.Oid; the catch below logs that, and the method
                // returns false.
                logger.DebugFormat("Added ColibriUsage logout entry for user '{0}', Oid ({1}).", colibriUserName, cu.Oid);
            }
            catch (Exception e)
            {
                logger.Error("Could not write ColibriUsage logout.", e);
            }

            return cu != null;
        }


        /// <summary>
        /// Loads into the controller's own user state object.
        /// </summary>
        private Task<bool> LoadUserSettingsAsync(CancellationToken ct)
        {
            return LoadUserSettingsAsync(userState, ct);
        }

        /// <summary>
        /// Runs the eleven loads in parallel on the thread pool, and each assigns exactly one
        /// property of myUserState. If any load fails, WhenAll throws, the error is logged and
        /// false is returned. Properties whose loads already finished keep their new values, so the
        /// state can be partly updated.
        /// </summary>
        public async Task<bool> LoadUserSettingsAsync(IUserState myUserState, CancellationToken ct)
        {
            try
            {
                await Task.WhenAll(new List<Task>
                {
                    Task.Run(async () =>
                        myUserState.UiSettings =
                            await this.uiSettingsSaveLoadService.LoadUiSettingsForCurrentUserAsync(ct)),
                    Task.Run(async () =>
                        myUserState.WidgetSettings =
                            await this.widgetSettingsSaveLoadService.LoadWidgetSettingsForCurrentUserAsync(ct)),
                    Task.Run(async () =>
                        myUserState.GroupSettings =
                            await this.groupUserSettingsSaveLoadService.LoadSettingsForCurrentUserAsync(ct)),
                    Task.Run(async () =>
                        myUserState.LibraryStateSettings =
                            await this.libraryStateUserSettingsSaveLoadService.LoadSettingsForCurrentUserAsync(ct)),
                    Task.Run(async () => myUserState.AniloxRollerEditorSettings =
                        await this.aniloxRollerEditorUserSettingsSaveLoadService.LoadSettingsForCurrentUserAsync(ct)),
                    Task.Run(async () => myUserState.ThicknessDefinitionEditorSettings =
                        await this.thicknessDefinitionEditorUserSettingsSaveLoadService
                            .LoadSettingsForCurrentUserAsync(ct)),
                    Task.Run(async () => myUserState.SearchSettings =
                        await this.searchUserSettingsSaveLoadService.LoadSettingsForCurrentUserAsync(ct)),
                    Task.Run(async () => myUserState.ColorQualitySettings =
                        await this.colorQualityUserSettingsSaveLoadService.LoadSettingsForCurrentUserAsync(ct)),
                    Task.Run(async () => myUserState.AbsorbencyDefinitionEditorSettings =
                        await this.absorbencyDefinitionEditorUserSettingsSaveLoadService
                            .LoadSettingsForCurrentUserAsync(ct)),
                    Task.Run(async () => myUserState.SpectrometerSettings =
                        await this.spectrometerSettingsSaveLoadService.LoadSettingsForCurrentUserAsync(ct)),
                    Task.Run(async () => myUserState.UserImportExportSettings =
                        await this.userImportExportSettingsSaveLoadService.LoadSettingsForCurrentUserAsync(ct)),
                });
                // True only when all eleven loads completed.
                return true;
            }
            catch (Exception e)
            {
                logger.Error("Load of Ui settings failed.", e);
                return false;
            }
        }

        /// <summary>
        /// Saves from the controller's own user state object; LoggedOutEntryAsync calls this before
        /// the principal is reset.
        /// </summary>
        private Task<bool> SaveUserSettingsAsync(CancellationToken ct)
        {
            return SaveUserSettingsAsync(userState, ct);
        }

        /// <summary>
        /// Runs ten saves in parallel, each reading its settings property when its task starts. Any
        /// failure is logged and turned into false; saves that already completed are not rolled
        /// back.
        /// </summary>
        public async Task<bool> SaveUserSettingsAsync(IUserState myUserState, CancellationToken ct)
        {
            try
            {
                await Task.WhenAll(new List<Task>()
                {
                    Task.Run(async () =>
                        await this.uiSettingsSaveLoadService
                            .SaveUiSettingsForCurrentUserAsync(myUserState.UiSettings, ct).ConfigureAwait(true)),
                    Task.Run(async () =>
                        await this.widgetSettingsSaveLoadService
                            .SaveWidgetSettingsForCurrentUserAsync(myUserState.WidgetSettings, ct)
                            .ConfigureAwait(true)),
                    Task.Run(async () =>
                        await this.groupUserSettingsSaveLoadService
                            .SaveSettingsForCurrentUserAsync(myUserState.GroupSettings, ct)),
                    Task.Run(async () =>
                        await this.libraryStateUserSettingsSaveLoadService.SaveSettingsForCurrentUserAsync(
                            myUserState.LibraryStateSettings, ct)),
                    Task.Run(async () =>
                        await this.aniloxRollerEditorUserSettingsSaveLoadService.SaveSettingsForCurrentUserAsync(
                            myUserState.AniloxRollerEditorSettings, ct)),
                    Task.Run(async () =>
                        await this.thicknessDefinitionEditorUserSettingsSaveLoadService
                            .SaveSettingsForCurrentUserAsync(myUserState.ThicknessDefinitionEditorSettings, ct)),
                    Task.Run(async () =>
                        await this.searchUserSettingsSaveLoadService
                            .SaveSettingsForCurrentUserAsync(myUserState.SearchSettings, ct).ConfigureAwait(true)),
                    Task.Run(async () =>
                        await this.colorQualityUserSettingsSaveLoadService.SaveSettingsForCurrentUserAsync(
                            myUserState.ColorQualitySettings, ct)),
                    Task.Run(async () =>
                        await this.absorbencyDefinitionEditorUserSettingsSaveLoadService
                            .SaveSettingsForCurrentUserAsync(myUserState.AbsorbencyDefinitionEditorSettings, ct)),
                    Task.Run(async () =>
                        await this.spectrometerSettingsSaveLoadService.SaveSettingsForCurrentUserAsync(
                            myUserState.SpectrometerSettings, ct).ConfigureAwait(true)),
                });
                return true;
            }
            catch (Exception e)
            {
                logger.Error("Save of Ui settings failed.", e);
                return false;
            }
        }

        /// <summary>
        /// Contains no await, so it runs synchronously and returns a completed task. Cancellation
        /// is checked only once, before both saves, and any failure, including cancellation, is
        /// logged and returns false.
        /// </summary>
        private async Task<bool> SaveLocalUserSettingsAsync(CancellationToken ct)
        {
            try
            {
                ct.ThrowIfCancellationRequested();
                classicUserSettings.Save();
                classicBrowserSettings.Save();
                return true;
            }
            catch (Exception e)
            {
                logger.Error("Save of User settings failed.", e);
                return false;
            }
        }

        /// <summary>
        /// A missing GroupSettings counts as Guid.Empty. When the user is not in the chosen folder
        /// access group, the default is reset to Guid.Empty through the user state. This runs after
        /// DbLoginAsync has already cleared the in-memory value in the same situation.
        /// </summary>
        private void UpdateGroupSettingsIfNeeded()
        {
            var groupOid = userState.GroupSettings?.FolderAccessGroupOid ?? Guid.Empty;
            if (!userState.IsInColibriGroup(groupOid))
            {
                // The placeholders are filled out of order: {2} is the user id, {0} the group oid
                // and {1} the group name from the cache.
                logger.DebugFormat("User '{2}' is not a member of group {0} ('{1}').", groupOid,
                    colibriUserGroupCache.GetGroupName(groupOid, CancellationToken.None),
                    userState.GetUserId());
                logger.DebugFormat("Set default group for user {0} to {1}.", userState.GetUserId(), Guid.Empty);
                userState.SetFolderAccessDefaultGroupOid(Guid.Empty, CancellationToken.None);
            }
        }

        /// <summary>
        /// The null-conditional reads let this log empty values when no connection is set, instead
        /// of throwing.
        /// </summary>
        private void LogDbConnection()
        {
            logger.DebugFormat("Server: {0}", userDbConnection.ReadonlyColibriDbConnection?.Server);
            logger.DebugFormat("Catalog: {0}", userDbConnection.ReadonlyColibriDbConnection?.Catalog);
            logger.DebugFormat("is trusted connection: {0}",
                userDbConnection.ReadonlyColibriDbConnection?.GetConnectionType()?.IsTrustedSqlConnection);
            logger.DebugFormat("Colibri User on user db connection: {0}", userDbConnection.ColibriUserId);
        }

        /// <summary>
        /// Takes the user id from the claim type set in the AAD B2C configuration; an empty or
        /// missing value throws UnauthorizedException. The display name falls back to the user id
        /// when the principal has none.
        /// </summary>
        private async Task<ClaimsPrincipal?> AdB2CLoginAsync(CancellationToken ct = default)
        {
            var user = userDbConnection.GetAdClaimsPrincipal();

            Check.ArgumentNullCheck(user, nameof(user), nameof(AdB2CLoginAsync));

            var colibriUserName = user?.GetClaimValue(aadb2CConfiguration.UniqueIdentifierClaimType);
            if (string.IsNullOrEmpty(colibriUserName))
            {
                logger.ErrorFormat("Could not retrieve Object ID from AD claim type {0}. Login failed.",
                    aadb2CConfiguration.UniqueIdentifierClaimType);
                throw new UnauthorizedException();
            }

            var displayName = user?.GetDisplayName() ?? colibriUserName;


            return await AdB2cLoginWithOnlyUserIdAsync(colibriUserName, displayName, ct).ConfigureAwait(true);
        }

        /// <summary>
        /// Extracts the user name with the configured certificate, name attribute,
        /// ignore-conditions flag and clock skew; an empty name throws UnauthorizedException. When
        /// a group attribute is configured, the full SAML principal is used; otherwise only the
        /// user id is used.
        /// </summary>
        private async Task<ClaimsPrincipal?> SamlLoginAsync(CancellationToken ct = default)
        {
            var samlResponse = userDbConnection.GetSamlSsoResponse();

            logger.DebugFormat("SAML response from user db connection:{0}", samlResponse);

            Check.ArgumentNullCheck(samlResponse, nameof(samlResponse), nameof(SamlLoginAsync));

            var colibriUserName = samlService
                .GetUserNameFromSamlResponse(samlResponse, samlSsoConfiguration.SamlCertificate,
                    samlSsoConfiguration.SamlNameAttribute, samlSsoConfiguration.SamlIgnoreConditions,
                    samlSsoConfiguration.SamlClockSkew);

            if (string.IsNullOrEmpty(colibriUserName))
            {
                logger.Error(
                    "Could not retrieve a user from the SAML response with group attribute case. Login failed. ");
                throw new UnauthorizedException();
            }

            logger.DebugFormat("SAML SSO Config: Groups Attribute: '{0}'", samlSsoConfiguration.SamlGroupsAttribute);

            if (samlSsoConfiguration.IsSamlGroupAttributeDefined())
            {
                //group attribute was set and the saml response contains group attribute
                return await SamlSsoLoginWithClaimsFromSamlResponseAsync(samlResponse, colibriUserName, ct)
                    .ConfigureAwait(true);
            }

            //the SAML response shouldn't contain a group attribute. All users are allowed to log in
            return await SamlSsoLoginWithOnlyUserIdFromSamlResponseAsync(colibriUserName, ct).ConfigureAwait(true);
        }

        /// <summary>
        /// A user who already validates is optionally updated, then logged in with the principal
        /// from the database check. An unknown user is created and revalidated only when
        /// ShouldUpdateColibriUser is set. For example, an unknown user with that flag off ends in
        /// UnauthorizedException.
        /// </summary>
        private async Task<ClaimsPrincipal> AdB2cLoginWithOnlyUserIdAsync(string userId, string displayName, CancellationToken ct = default)
        {
            logger.Debug("We only take the ID from the SAML response.");

            //previously registered
            if (await ValidateUserSentFromTrustedCalledAsync(userId, ct).ConfigureAwait(true))
            {

                if (aadb2CConfiguration.ShouldUpdateColibriUser)
                {
                    await UpdateColibriUserAsync(
                        userId,
                        displayName,
                        aadb2CConfiguration.FolderAccessDefaultColibriUserGroup,
                        aadb2CConfiguration.DefaultColibriUserGroups,
                        ct);
                }

                // When ADS is not configured, validation has already run one database
                // authorization; this call runs a second one to get the principal, and null throws
                // UnauthorizedException.
                return (await ColibriDbLoginCheckAsync(userId, true, ct)).Item2 ?? throw new UnauthorizedException();
            }

            //not registered

            if (aadb2CConfiguration.ShouldUpdateColibriUser)
            {
                // Creates or updates the user, sets its display name, default groups and folder
                // access group, then validates again so the new record can be used.
                await UpdateColibriUserAsync(
                    userId,
                    displayName,
                    aadb2CConfiguration.FolderAccessDefaultColibriUserGroup,
                    aadb2CConfiguration.DefaultColibriUserGroups,
                    ct);

                if (await ValidateUserSentFromTrustedCalledAsync(userId, ct).ConfigureAwait(true))
                {
                    return (await ColibriDbLoginCheckAsync(userId, true, ct).ConfigureAwait(true)).Item2 ?? throw new UnauthorizedException();
                }

                throw new UnauthorizedException();
            }

            throw new UnauthorizedException();
        }

        /// <summary>
        /// Follows the same pattern as the AAD B2C path. A known user gets the principal from the
        /// database check directly. A newly created user's principal is also passed through
        /// CreateColibriClaimsPrincipalAsync.
        /// </summary>
        private async Task<ClaimsPrincipal> SamlSsoLoginWithOnlyUserIdFromSamlResponseAsync(string samlUserId,
            CancellationToken ct)
        {
            logger.Debug("We only take the ID from the SAML response.");

            //previously registered
            if (await ValidateUserSentFromTrustedCalledAsync(samlUserId, ct).ConfigureAwait(true))
            {
                if (samlSsoConfiguration.SamlSsoUpdateColibriUser)
                {
                    await UpdateColibriUserAsync(samlUserId,
                        samlSsoConfiguration.SamlSsoFolderAccessDefaultColibriUserGroup ?? Guid.Empty,
                        samlSsoConfiguration.SamlSsoDefaultColibriUserGroups,
                        ct);
                }

                return (await ColibriDbLoginCheckAsync(samlUserId, true, ct)).Item2 ?? throw new UnauthorizedException();
            }

            //not registered

            if (samlSsoConfiguration.SamlSsoUpdateColibriUser)
            {
                // Uses the overload without a display name; a missing folder access group in the
                // configuration becomes Guid.Empty, which leaves group settings untouched.
                await UpdateColibriUserAsync(
                        samlUserId, samlSsoConfiguration.SamlSsoFolderAccessDefaultColibriUserGroup ?? Guid.Empty,
                        samlSsoConfiguration.SamlSsoDefaultColibriUserGroups,
                        ct)
                    .ConfigureAwait(true);

                if (await ValidateUserSentFromTrustedCalledAsync(samlUserId, ct).ConfigureAwait(true))
                {
                    var (_, claimsPrincipal) = await ColibriDbLoginCheckAsync(samlUserId, true, ct).ConfigureAwait(true);
                    if (claimsPrincipal == null)
                    {
                        throw new UnauthorizedException();
                    }

                    // No language is passed, so the language claim comes only from the principal,
                    // or is empty if it has none.
                    return await CreateColibriClaimsPrincipalAsync(claimsPrincipal,
                        null,
                        ct);
                }
                else
                {
                    throw new UnauthorizedException();
                }
            }
            else
            {
                throw new UnauthorizedException();
            }
        }

        /// <summary>
        /// Uses the SAML principal's own claims, including groups, instead of the database
        /// principal. With updating enabled, the database user's groups are first synchronized to
        /// the SAML groups. Every failure, including an UnauthorizedException thrown inside, is
        /// logged and replaced by a new UnauthorizedException.
        /// </summary>
        private async Task<ClaimsPrincipal> SamlSsoLoginWithClaimsFromSamlResponseAsync(string samlResponse,
            string samlUserId,
            CancellationToken ct)
        {
            try
            {
                logger.Debug("We take all claims from the principal created via SAML response.");

                var claimsPrincipalFromSaml = samlService
                    .GetPrincipalFromSamlResponse(samlResponse,
                        samlSsoConfiguration.SamlCertificate,
                        samlSsoConfiguration.SamlGroupsAttribute,
                        samlSsoConfiguration.SamlNameAttribute,
                        samlSsoConfiguration.SamlIgnoreConditions,
                        samlSsoConfiguration.SamlClockSkew);

                if (claimsPrincipalFromSaml == null)
                {
                    logger.Error("Could not get ClaimsPrincipal from SAML.");
                    throw new UnauthorizedException();
                }

                if (samlSsoConfiguration.SamlSsoUpdateColibriUser)
                {
                    logger.Debug(
                        "SamlSsoUpdateColibriUser is activated: Call UpdateColibriUser which will create the user in the database with default groups and groups from token assigned");
                    await UpdateColibriUserAsync(claimsPrincipalFromSaml,
                        samlSsoConfiguration.SamlSsoDefaultColibriUserGroups, ct).ConfigureAwait(true);
                }

                // Validation runs after the group update, so a user created by that update can
                // pass.
                if (await ValidateUserSentFromTrustedCalledAsync(samlUserId, ct).ConfigureAwait(true))
                {
                    //get local language for user
                    ColibriLanguage userLang = await GetUserLanguageAsync(samlUserId, ct).ConfigureAwait(true);

                    return await CreateColibriClaimsPrincipalAsync(claimsPrincipalFromSaml, userLang, ct);
                }

                //user could not be validated
                logger.Error("Login with groups from SAML could not validate the user.");
                throw new UnauthorizedException();
            }
            catch (Exception e)
            {
                logger.Error("Login with Groups from SAML failed.", e);
                throw new UnauthorizedException();
            }
        }

        #region ValidationsAndUpdates

        /// <summary>
        /// Validates by user id alone: an empty password, with the password check disabled for the
        /// database path.
        /// </summary>
        private Task<bool> ValidateUserSentFromTrustedCalledAsync(
            string colibriUserId, CancellationToken ct = default)
        {
            return ValidateUserAsync(colibriUserId, "", true, ct);
        }

        /// <summary>
        /// With ADS configured, adsService.Login decides, using the given password, which is empty
        /// when called from the trusted path. Otherwise the database check's boolean decides.
        /// Exceptions are logged and return false.
        /// </summary>
        private async Task<bool> ValidateUserAsync(string username, string password,
            bool noPasswordCheck, CancellationToken ct = default)
        {
            try
            {
                return adsConfigurationService.IsAdsConfigured()
                    ? adsService.Login(username, password)
                    : (await ColibriDbLoginCheckAsync(username, noPasswordCheck, ct)
                        .ConfigureAwait(true)).Item1;
            }
            catch (Exception e)
            {
                logger.Error("Could not validate user.", e);
                return false;
            }
        }

        /// <summary>
        /// Returns a pair: whether the authorized user id equals the requested name, and the
        /// authorized principal. A null name or any exception gives (false, null). It writes the
        /// name with an empty password into the shared connection's credentials, and these stay set
        /// after the call.
        /// </summary>
        private async Task<Tuple<bool, ClaimsPrincipal?>> ColibriDbLoginCheckAsync(string? username,
            bool noPasswordCheck,
            CancellationToken ct = default)
        {
            if (username == null)
            {
                return new Tuple<bool, ClaimsPrincipal?>(false, null);
            }

            try
            {
                var authorizationRepository = loginControllerFactory.Create();

                userDbConnection.SetColibriUserCredentials(username, "");


                if (noPasswordCheck)
                {
                    // The NoPasswordCheckContext lives until the end of this branch, so it covers
                    // the authorization call. The else branch makes the same call without it.
                    using var context = new NoPasswordCheckContext();
                    var user = await authorizationRepository.AuthorizeAsync(
                        userDbConnection, ct).ConfigureAwait(true);
                    var userId = user.UserId();
                    // The string comparison is ordinal and case-sensitive: a returned id "abc"
                    // against a requested "ABC" is invalid, although the principal is still
                    // returned.
                    var valid = userId == username;
                    logger.DebugFormat("User ID found: '{0}'. User name requested: '{1}'. Valid: '{2}'",
                        userId, username, valid);
                    return new Tuple<bool, ClaimsPrincipal?>(valid, user);
                }
                else
                {
                    var user = await authorizationRepository.AuthorizeAsync(
                        userDbConnection, ct).ConfigureAwait(true);
                    var userId = user.UserId();
                    var valid = userId == username;
                    logger.DebugFormat("User ID found: '{0}'. User name requested: '{1}'. Valid: '{2}'",
                        userId, username, valid);
                    return new Tuple<bool, ClaimsPrincipal?>(valid, user);
                }
            }
            catch (Exception e)
            {
                logger.Error("Login check failed.", e);
                return new Tuple<bool, ClaimsPrincipal?>(false, null);
            }
        }

        /// <summary>
        /// Returns silently for an empty name. Otherwise it gets or creates the user, adds the
        /// default groups and, for a non-empty folder access group, stores it in the user's group
        /// settings. Errors are logged and rethrown.
        /// </summary>
        private async Task UpdateColibriUserAsync(string userName, Guid folderAccessGroupOid,
            IList<Guid>? defaultGroups = null,
            CancellationToken ct = default)
        {
            try
            {
                if (string.IsNullOrEmpty(userName))
                {
                    logger.Warn("Username to update is undefined.");
                    return;
                }


                var user = await userRepository
                    .GetOrCreateUserAsync(userName, false, ct);
                // With a null user nothing is changed and no error is raised.
                if (user != null)
                {
                    await userRepository.AddDefaultGroupsAsync(user, defaultGroups, ct);
                    if (folderAccessGroupOid != Guid.Empty)
                    {
                        var groupSettings =
                            await settingsRepository.LoadGroupSettingsAsync(userName, ct).ConfigureAwait(true);
                        groupSettings.FolderAccessGroupOid = folderAccessGroupOid;
                        await settingsRepository.SaveGroupSettingsAsync(groupSettings, userName, ct)
                            .ConfigureAwait(true);
                    }
                }
            }
            catch (Exception e)
            {
                logger.ErrorFormat("Update Colibri User {0} failed! Reason: '{1}'", userName, e);
                throw;
            }
        }


        /// <summary>
        /// Like the overload above, but it also saves a changed display name before adding groups.
        /// A null user is logged and ends the update quietly.
        /// </summary>
        private async Task UpdateColibriUserAsync(string name, string displayName, Guid folderAccessGroupOid,
            IList<Guid>? defaultGroups = null,
            CancellationToken ct = default)
        {
            try
            {
                var user = await userRepository
                    .GetOrCreateUserAsync(name, false, ct);
                if (user == null)
                {
                    logger.DebugFormat("User '{0}' not found on database", name);
                    return;
                }

                // Saves only when the name actually differs, so logins with an unchanged name
                // write nothing for it.
                if (user.DisplayName != displayName)
                {
                    logger.DebugFormat("Updating display name for user from '{0}' to '{1}'.", user.DisplayName,
                        displayName);
                    user.DisplayName = displayName;
                    await userRepository.SaveAsync(user, ct);
                }

                await userRepository.AddDefaultGroupsAsync(user, defaultGroups, ct);

                if (folderAccessGroupOid != Guid.Empty)
                {
                    logger.DebugFormat("Setting folder access default group for user '{0}' to '{1}'.",
                        user.DisplayName, folderAccessGroupOid);
                    var groupSettings =
                        await settingsRepository.LoadGroupSettingsAsync(name, ct).ConfigureAwait(true);
                    groupSettings.FolderAccessGroupOid = folderAccessGroupOid;
                    await settingsRepository.SaveGroupSettingsAsync(groupSettings, name, ct)
                        .ConfigureAwait(true);
                }
            }
            catch (Exception e)
            {
                logger.ErrorFormat("Update Colibri User {0} failed! Reason: '{1}'", name, e);
                throw;
            }
        }

        /// <summary>
        /// The repository call sits before the try, so its exceptions propagate. In the SAML claims
        /// path they are turned into UnauthorizedException by the caller's catch.
        /// </summary>
        private async Task<ColibriLanguage> GetUserLanguageAsync(string userName,
            CancellationToken ct = default)
        {
            var user = await userRepository.GetByNameAsync(userName, true, ct);
            try
            {
                if (user == null)
                {
                    logger.DebugFormat("User '{0}' not found on database - return default language.", userName);
                    return ColibriLanguage.Default();
                }

                return ColibriLanguage.FromCodeOrDefault(user.LanguageCode);
            }
            catch (Exception e)
            {
                logger.Error("Could not get language.", e);
                return ColibriLanguage.Default();
            }
        }

        /// <summary>
        /// Returns a ClaimsPrincipal containing ColibriClaims from either the Saml.
        /// or ColibriUserOid and permission claims from the DB	
        /// </summary>
        private async Task<ClaimsPrincipal> CreateColibriClaimsPrincipalAsync(ClaimsPrincipal claimsPrincipal,
            ColibriLanguage language,
            CancellationToken ct = default)
        {
            // Any failure in here, including the explicit UnauthorizedException, is logged and
            // rethrown as a new UnauthorizedException.
            try
            {
                var userGroupOids = claimsPrincipal.UserGroupsFromClaims();

                var userGroups = await colibriUserGroupRepository.GetByFilterAsync(
                    new ColibriUserGroupFilterSet(userGroupOids), ct).ConfigureAwait(true);
                // Only groups named in the claims are kept. For example, claims {A, B} with the
                // repository returning A and C give a dictionary holding only A, and B is dropped
                // because it was not found. A group oid returned twice would make Add throw.
                var userGroupOidsList = new HashSet<Guid>(userGroupOids);
                var groups = new Dictionary<Guid, string>();
                foreach (var group in userGroups)
                {
                    if (userGroupOidsList.Contains(group.Oid))
                    {
                        groups.Add(group.Oid, group.Name);
                    }
                }

                var colibriUserName = claimsPrincipal.UserId();

                if (string.IsNullOrEmpty(colibriUserName))
                {
                    logger.Error("No user ID found in principal.");
                    throw new UnauthorizedException();
                }

                var userOid = claimsPrincipal.UserOid();

                // A principal without a user oid gets one from the database user, which is created
                // if it does not exist.
                if (userOid == Guid.Empty)
                {
                    var user = await userRepository.GetOrCreateUserAsync(colibriUserName, true, ct)
                        .ConfigureAwait(true);
                    userOid = user.Oid;
                }

                var isAdLogin = claimsPrincipal.IsAdLogin();

                var additionalClaims = new List<Tuple<IDictionary<Guid, string>, string>>();

                var timezone = claimsPrincipal.UserTimezone();
                // The principal's language claim wins. Without it, the ISO code of the given
                // language is used, and a null language leaves the value empty.
                string webbrowserLanguage = claimsPrincipal.FindFirst("http://cyvavo.com/claims/language")?.Value ?? "";
                if (string.IsNullOrEmpty(webbrowserLanguage))
                {
                    webbrowserLanguage = language?.Iso639TwoLetterCode ?? "";
                }

                // Missing group settings give null for all three default group oids passed on
                // below.
                var groupSettings =
                    await this.settingsRepository.LoadGroupSettingsAsync(colibriUserName, ct).ConfigureAwait(false);
                var folderAccessGroupOid = groupSettings?.FolderAccessGroupOid;
                var inkMatchDefaultGroupOid = groupSettings?.InkMatchDefaultGroupOid;
                var evaluationDefaultGroupOid = groupSettings?.EvaluationDefaultGroupOid;

                // Builds a new identity from the user id, the connection schema, the resolved
                // groups, the permissions as strings, the timezone id and the language. The
                // additional claims list is always empty here.
                var principal = new ClaimsPrincipal(
                    claimsIdentityFactory.CreateClaimsIdentity(colibriUserName, userDbConnection.ReadonlyColibriDbConnection.Schema, groups,
                        new HashSet<string>(
                            claimsPrincipal.PermissionsFromClaims()
                                .Select(i => i.ToString())), userOid, isAdLogin, additionalClaims, timezone.Id,
                        webbrowserLanguage,
                        folderAccessGroupOid, ct, inkMatchDefaultGroupOid, evaluationDefaultGroupOid));

                return principal;
            }
            catch (Exception e)
            {
                logger.Error("Creation of ClaimsPrincipal from existing principal failed.", e);
                throw new UnauthorizedException();
            }
        }

        /// <summary>
        /// Makes the database user's group memberships match the principal's group claims, then
        /// adds the configured default groups and runs a database login check. It stores the
        /// checked principal in the user state and throws UnauthorizedException when the check
        /// fails.
        /// </summary>
        private async Task UpdateColibriUserAsync(ClaimsPrincipal claimsPrincipal,
            IList<Guid>? defaultGroups = null,
            CancellationToken ct = default)
        {
            Check.ArgumentNullCheck(userDbConnection, nameof(userDbConnection),
                nameof(UpdateColibriUserAsync));
            Check.ArgumentNullCheck(claimsPrincipal, nameof(claimsPrincipal),
                nameof(UpdateColibriUserAsync));

            try
            {
                logger.DebugFormat("Updating user '{0}' from principal.", claimsPrincipal.Identity?.Name);
                
                var user = await userRepository
                    .GetOrCreateUserAsync(claimsPrincipal.Identity?.Name, false, ct);

                // Both sets are built before any change, so the lazy Where queries below are
                // unaffected by the deletions and additions. For example, database {A, B} and
                // principal {B, C} delete A and add C, leaving {B, C}.
                var userGroupOidsFromPrincipal = new HashSet<Guid>(claimsPrincipal.UserGroupsFromClaims());
                var userGroupOidsFromDbUser = new HashSet<Guid>(user.ColibriUserGroupUser.Select(i => i.ColibriUserGroupOid));
                
                var userGroupsToDelete = userGroupOidsFromDbUser.Where(oid => !userGroupOidsFromPrincipal.Contains(oid));
                var userGroupsToAdd = userGroupOidsFromPrincipal.Where(oid => !userGroupOidsFromDbUser.Contains(oid));
                
                foreach (var groupOid in userGroupsToDelete)
                {
                    user.DeleteColibriUserGroup(groupOid);
                }
                
                foreach (var groupOid in userGroupsToAdd)
                {
                    user.AddColibriUserGroup(groupOid);
                }
                
                await userRepository.SaveAsync(user, ct);
                
                
                // Runs after the synchronization, so default groups missing from the principal are
                // removed by the sync and then added again on every run.
                await userRepository.AddDefaultGroupsAsync(user, defaultGroups, ct);

                var (colibriLoginCheckSuccess, colibriLoginCheckPrincipal) = await ColibriDbLoginCheckAsync(
                    claimsPrincipal.Identity?.Name,
                    true,
                    ct);

                if (!colibriLoginCheckSuccess)
                {
                    logger.DebugFormat("Colibri login for user '{0}' was not successful.",
                        claimsPrincipal.Identity?.Name);
                    throw new UnauthorizedException();
                }

                // This principal is replaced when DbLoginAsync assigns the principal returned from
                // authorization.
                this.userState.Principal = colibriLoginCheckPrincipal;
            }
            catch (Exception e)
            {
                // Errors, including the UnauthorizedException above, are logged with the user name
                // and rethrown unchanged.
                logger.ErrorFormat("Update Colibri User {0} failed! Reason: {1}", claimsPrincipal.Identity?.Name, e);
                throw;
            }
        }

        #endregion
    }
}
