/*
 * Runs a login screen that signs a user in by one of three routes (manual user name and password,
 * SAML single sign-on, or AAD B2C) and then moves the application to its main window model. The
 * manual and SAML routes write credentials or a SAML response into the shared UserDbConnection and
 * then call LoginInternalAsync. That method lets one attempt run at a time through a one-slot
 * semaphore, checks the EULA, runs the overridable hooks, logs into the online database, checks
 * the database version and triggers the transition. The AAD B2C route stores the principal and
 * calls the login state controller and the transition directly. Errors are shown by replacing
 * ErrorViewModel, or thrown as exceptions when classic UI mode is on.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Authentication;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using Selratia.Auth.Abstractions.InternalApiV1.Interfaces;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.AppState;
using Selratia.Domain.Exceptions;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.Crypto;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;
using Selratia.Startup.Common.Abstractions;
using Selratia.Ui.Commands;
using Selratia.Ui.Error.ViewModels;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Login.Models;
using Selratia.Ui.Modal;
using Selratia.Ui.Modal.ViewModels;
using ObriLin.Core.Commands;
using ObriLin.Core.Routing;
using ObriLin.Core.Serialization;
using ObriLin.Core.Threading;
using ColibriModuleEnum = Selratia.Domain.Constants.ColibriModule.ColibriModuleEnum;

namespace Selratia.Ui.Login.ViewModels;

/// <summary>
/// Registers the view model for routing under Route; GetRoute hands back the same value through
/// BuildRoute.
/// </summary>
[RamphastosRouting(Route)]
public class LoginViewModel : BaseLoginViewModel, IDisposable, IModalStackProvider, IRouting
{
    /// <summary>
    /// The new modifier hides an inherited member named Route; this is the value that the routing
    /// attribute and GetRoute use.
    /// </summary>
    public new const string Route = "login";

    /// <summary>
    /// Protected so derived login view models can log through the same logger.
    /// </summary>
    protected readonly IColibriLogger Logger;
    private readonly OpenThirdPartyLicensesFromLoginCommand openThirdPartyLicensesCommand;
    private readonly OpenAdditionalInformationCommandFromLoginCommand openAdditionalInformationCommand;
    /// <summary>
    /// Factory and objectFactory come from two separate constructor parameters of the same
    /// interface; Factory serves the database version check and objectFactory creates login state
    /// controllers.
    /// </summary>
    protected readonly IObjectFactory Factory;
    private readonly IAppType appType;
    private readonly ISamlSsoConfiguration samlSsoConfiguration;
    private readonly IAadb2cConfiguration aadb2cConfiguration;
    private readonly ISamlService samlService;
    private readonly IEulaService eulaService;
    protected readonly IUserState UserState;
    protected readonly IUserDbConnection UserDbConnection;

    private readonly IHttpPrincipalProvider principalProvider;
    private readonly IColibriClassicUi classicUi;
    private readonly IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider;
    private readonly IObjectFactory objectFactory;

    private ModalStackViewModel modalStackViewModel;
    private ErrorBoxViewModel errorBoxViewModel;
    private LoginAnimationViewModel loginAnimationViewModel;
    private ManageConnectionsViewModel manageConnectionsViewModel;
    private DisclaimerViewModel disclaimerViewModel;
    private PrivacyStatementViewModel privacyStatementViewModel;
    private string userName;
    private string password;
    private bool updateConnection;
    /// <summary>
    /// Guid.Empty means no connection is selected, which is what IsASelectedConnection tests.
    /// </summary>
    protected Guid selectedDatabaseConnectionOid;
    private string version;
    private string releaseDate;
    private bool loginBlocked;
    private bool skipSso;
    private bool isEulaChecked;


    private static string BuildRoute()
    {
        return Route;
    }

    public string GetRoute()
    {
        return BuildRoute();
    }

    /// <summary>
    /// With one slot, at most one LoginInternalAsync run holds the semaphore, and LoggingIn reads
    /// true exactly while that slot is taken (CurrentCount 0 &lt; 1).
    /// </summary>
    private const int LogInSemaphoreCount = 1;
    private readonly SemaphoreSlim logInSemaphoreSlim = new(LogInSemaphoreCount, LogInSemaphoreCount);
    /// <summary>
    /// Limits how long NavigateToSignOnUrlCommand polls for a SAML request URL; at 500 ms per poll
    /// that is about 20 reads.
    /// </summary>
    private readonly TimeSpan ssoSignInPageLoadingTimeOutInterval = TimeSpan.FromSeconds(10);

    public LoginViewModel(
        IVersionHelper versionHelper,
        IColibriLogger logger,
        DisclaimerViewModel disclaimerViewModel,
        PrivacyStatementViewModel privacyStatementViewModel,
        ModalStackViewModel modalStackViewModel,
        IObjectFactory factory,
        IAppType appType,
        OpenThirdPartyLicensesFromLoginCommand openThirdPartyLicensesCommand,
        OpenAdditionalInformationCommandFromLoginCommand openAdditionalInformationCommand,
        ISamlSsoConfiguration samlSsoConfiguration,
        ISamlService samlService,
        IEulaService eulaService,
        IUserState userState,
        IUserDbConnection userDbConnection,
        IHttpPrincipalProvider principalProvider,
        IAadb2cConfiguration aadb2cConfiguration,
        IColibriClassicUi classicUi,
        INullPrincipalFactory nullPrincipalFactory,
        IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider,
        IObjectFactory objectFactory
        )
    {
        // Initial values up to the point where WatchPropertyChanges is set back to false are
        // assigned with it switched on.
        WatchPropertyChanges = true;

        // User name and password start as empty strings rather than null.
        UserName = string.Empty;
        Password = string.Empty;

        this.principalProvider = principalProvider;
        Logger = logger;
        IsWebCase = appType.IsWebCase;
        IsAadb2cLoginEnabled = aadb2cConfiguration.IsEnabled;

        // A missing or claimless principal is replaced by one from nullPrincipalFactory, so
        // members such as IsCreateDatabaseAllowed that call HasColibriPermission on
        // UserState.Principal have an object to work on.
        if (null == userState.Principal || !userState.Principal.Claims.Any())
        {
            var principalWithoutClaims = nullPrincipalFactory.CreateNullPrincipal();
            userState.Principal = principalWithoutClaims;
        }

        // An error box with an empty message is the "no error" state; ClearErrorBoxViewModel
        // restores the same form.
        ErrorViewModel = new ErrorBoxViewModel("");
        LoginAnimationViewModel = new LoginAnimationViewModel();

        ModalStackViewModel = modalStackViewModel;
        Factory = factory;
        this.appType = appType;
        this.openThirdPartyLicensesCommand = openThirdPartyLicensesCommand;
        this.samlSsoConfiguration = samlSsoConfiguration;
        this.samlService = samlService;
        this.eulaService = eulaService;
        UserState = userState;
        UserDbConnection = userDbConnection;

        this.openAdditionalInformationCommand = openAdditionalInformationCommand;
        DisclaimerViewModel = disclaimerViewModel;
        PrivacyStatementViewModel = privacyStatementViewModel;
        // Version and release date are read once here; ToShortDateString formats with the culture
        // current at construction.
        Version = versionHelper.ExtendedVersionCaption();
        ReleaseDate = versionHelper.ReleaseDateTimeUtc.ToShortDateString();
        UpdateConnection = false;
        WatchPropertyChanges = false;

        // Taken once from the static logout context; NavigateToLogOutUrl sets it back to false
        // after redirecting.
        IsLogoutContext = SamlSsoLogoutContext.IsSamlSsoLogout;
        this.aadb2cConfiguration = aadb2cConfiguration;
        this.classicUi = classicUi;
        this.colibriClaimsPrincipalProvider = colibriClaimsPrincipalProvider;
        this.objectFactory = objectFactory;
    }

    public ModalStackViewModel ModalStackViewModel
    {
        get => modalStackViewModel;
        private set => SetValue(ref modalStackViewModel, value);
    }

    public ErrorBoxViewModel ErrorViewModel
    {
        get => errorBoxViewModel;
        private set => SetValue(ref errorBoxViewModel, value);
    }


    public LoginAnimationViewModel LoginAnimationViewModel
    {
        get => loginAnimationViewModel;
        private set => SetValue(ref loginAnimationViewModel, value);
    }

    public ManageConnectionsViewModel ManageConnectionsViewModel
    {
        get => manageConnectionsViewModel;
        protected set => SetValue(ref manageConnectionsViewModel, value);
    }

    public DisclaimerViewModel DisclaimerViewModel
    {
        get => disclaimerViewModel;
        private set => SetValue(ref disclaimerViewModel, value);
    }

    public PrivacyStatementViewModel PrivacyStatementViewModel
    {
        get => privacyStatementViewModel;
        private set => SetValue(ref privacyStatementViewModel, value);
    }

    public string UserName
    {
        get => userName;
        set => SetValue(ref userName, value);
    }

    public string Password
    {
        get => password;
        set => SetValue(ref password, value);
    }

    public virtual bool IsActiveDirectoryLogin { get; protected set; }

    public bool IsWebCase { get; protected set; }

    /// <summary>
    /// LoggingIn is computed, so LoginInternalAsync raises its change notice by hand after taking
    /// and after releasing the semaphore.
    /// </summary>
    public bool LoggingIn => logInSemaphoreSlim.CurrentCount < LogInSemaphoreCount;

    public string UserNameLiteral => LiteralsResx.USER_NAME;

    public string PasswordLiteral => LiteralsResx.Password;

    public string DatabaseLiteral => LiteralsResx.DATABASE;

    /// <summary>
    /// Uses the local clock of the process, not the client's.
    /// </summary>
    public string CurrentYear => DateTime.Now.Year.ToString();

    [RamphastosWatchOnClient]
    public bool UpdateConnection
    {
        get => updateConnection;
        set => SetValue(ref updateConnection, value);
    }

    /// <summary>
    /// Has no setter of its own; the SelectedDatabaseConnectionOid setter raises its change notice.
    /// </summary>
    [RamphastosWatchOnClient]
    public bool IsASelectedConnection => Guid.Empty != selectedDatabaseConnectionOid;

    [RamphastosWatchOnClient]
    public virtual Guid SelectedDatabaseConnectionOid
    {
        get => selectedDatabaseConnectionOid;

        // The error box is cleared and IsASelectedConnection is re-announced on every assignment,
        // even when SetValue sees no change, because neither call depends on SetValue's result.
        set
        {
            SetValue(ref selectedDatabaseConnectionOid, value);
            ClearErrorBoxViewModel();
            OnPropertyChanged(nameof(IsASelectedConnection));
        }
    }


    /// <summary>
    /// Empty here; derived view models supply the real list.
    /// </summary>
    public virtual IReadOnlyCollection<DatabaseConnectionUiModel> Connections =>
        Array.Empty<DatabaseConnectionUiModel>();

    public string Version
    {
        get => version;
        private set => SetValue(ref version, value);
    }

    public string ReleaseDate
    {
        get => releaseDate;
        private set => SetValue(ref releaseDate, value);
    }

    public bool LoginBlocked
    {
        get => loginBlocked;
        set => SetValue(ref loginBlocked, value);
    }

    /// <summary>
    /// Checked against whatever principal UserState holds at read time, including the null
    /// principal set in the constructor.
    /// </summary>
    public bool IsCreateDatabaseAllowed => UserState.Principal.HasColibriPermission(Permission.CreateDbAllowed);

    public bool IsSamlSsoEnabled => samlSsoConfiguration.SamlSsoEnabled;
    
    /// <summary>
    /// Mirrors only AllowToDisableSso; CanBypassSingleSignOn also allows bypassing when SAML SSO is
    /// off.
    /// </summary>
    public bool CanByPassSamlSso => samlSsoConfiguration.AllowToDisableSso;
    
    public bool IsLogoutContext { get; private set; }

    /// <summary>
    /// Each read builds a new authentication request for the current session through samlService,
    /// so the URL can change between reads. Without a session ID it yields an empty string, which
    /// GetSignOnUrl keeps polling past.
    /// </summary>
    public string SamlRequestUrl
    {
        get
        {
            var currentSessionId = RamphastosExecutionContext.GetCurrentExecutingSessionId();

            if (string.IsNullOrEmpty(currentSessionId))
            {
                Logger.Debug("Currently no session ID when retrieving SAML request URL. Stop.");
                return "";
            }

            var samlAuthenticationRequestDto = samlService.GetSamlAuthnRequest(
                samlSsoConfiguration.SamlIdpUrl,
                samlSsoConfiguration.SamlIssuer,
                samlSsoConfiguration.SamlServiceUrl,
                currentSessionId,
                samlSsoConfiguration.SamlForceAuthn);

            Logger.DebugFormat("Current SAML request ID '{0}' and session ID '{1}'",
                samlAuthenticationRequestDto.Id, currentSessionId);

            return samlAuthenticationRequestDto.Url;
        }
    }

    /// <summary>
    /// True only when a session ID exists and UserDbConnection holds a non-empty SAML response.
    /// That is the same stored response that TrySamlLoginCommand consumes and ClearSamlResponse
    /// empties.
    /// </summary>
    public bool IsSamlResponseAvailable
    {
        get
        {
            var currentSessionId = RamphastosExecutionContext.GetCurrentExecutingSessionId();
            if (string.IsNullOrEmpty(currentSessionId))
            {
                Logger.Debug("Currently no session ID when asking whether a SAML response is available. Stop.");
                return false;
            }

            var samlSsoResponse = UserDbConnection.GetSamlSsoResponse();
            if (!string.IsNullOrEmpty(samlSsoResponse))
            {
                return true;
            }

            Logger.DebugFormat("There is currently no SAML response available for session '{0}'", currentSessionId);

            return false;
        }
    }

    /// <summary>
    /// Empty when SAML SSO is off or there is no session; otherwise each read builds a new logout
    /// request against the IdP logout URL for the current session.
    /// </summary>
    public string SamlLogoutUrl
    {
        get
        {
            if (!samlSsoConfiguration.SamlSsoEnabled)
            {
                return "";
            }

            var sessionId = RamphastosExecutionContext.GetCurrentExecutingSessionId();

            if (string.IsNullOrEmpty(sessionId))
            {
                Logger.Debug("Currently no session ID when retrieving SAML logout request URL. Stop.");
                return "";
            }

            var samlLogoutRequestDto = samlService.GetSamlLogoutRequest(
                samlSsoConfiguration.SamlIdpLogoutUrl,
                samlSsoConfiguration.SamlIssuer,
                samlSsoConfiguration.SamlServiceUrl,
                sessionId);

            Logger.DebugFormat(
                "Current SAML logout request ID '{0}' and session ID '{1}' and URL '{2}'.",
                samlLogoutRequestDto.Id,
                sessionId,
                samlLogoutRequestDto.Url);

            return samlLogoutRequestDto.Url;
        }
    }

    [RamphastosWatchOnClient]
    public bool SkipSso
    {
        get => skipSso;
        // IsUsingExternalIdentityProvider depends on SkipSso, so it is re-announced only when
        // SetValue reports a change.
        set
        {
            if (SetValue(ref skipSso, value)) OnPropertyChanged(nameof(IsUsingExternalIdentityProvider));
        }
    }

    public bool IsEulaRequired => eulaService.IsEulaRequired;

    public string EulaText => eulaService.EulaText;

    public string EulaHref => eulaService.EulaHref;

    public bool IsEulaChecked
    {
        get => isEulaChecked;
        set => SetValue(ref isEulaChecked, value);
    }

    /// <summary>
    /// Flips the checkbox state that LoginInternalAsync requires when the EULA service says a EULA
    /// is needed.
    /// </summary>
    [RamphastosCommand]
    public void ChangeEulaCheckedStatus()
    {
        IsEulaChecked = !IsEulaChecked;
    }

    /// <summary>
    /// Examples: with AAD B2C on, it is true whatever SkipSso is; with B2C off, SAML on and SkipSso
    /// false, it is true; with B2C off, SAML on and SkipSso true, it is false.
    /// </summary>
    [RamphastosWatchOnClient]
    public bool IsUsingExternalIdentityProvider => IsAadb2cLoginEnabled || (IsSamlSsoEnabled && !SkipSso);

    public bool IsAadb2cLoginEnabled { get; }

    /// <summary>
    /// Any value of the variable, even an empty one, counts; GetCurrentAdUser then builds the
    /// principal from environment variables instead of the HTTP principal.
    /// </summary>
    private static bool IsFakingAdUser => Environment.GetEnvironmentVariable("FAKE_AD_USER_IDENTIFIER") is not null;


    /// <summary>
    /// Stores the current principal on the connection, logs into the online database and
    /// transitions to the main window. It does not go through LoginInternalAsync, so it uses no
    /// semaphore, EULA check, hooks or database version check.
    /// </summary>
    [RamphastosCommand]
    public async Task Aadb2cLoginCommand()
    {
        try
        {
            var adUser = GetCurrentAdUser();
            
            UserDbConnection.SetAadb2c(adUser);


            await CreateLoginStateController().LoginToOnlineDbAsync(RamphastosCancellationToken)
                .ConfigureAwait(true);
            await TriggerTransitionToMainAsync(RamphastosCancellationToken);
        }
        catch (AuthenticationException e)
        {
            Logger.Error("Failed to authenticate user.", e);

            var redirectUrl = aadb2cConfiguration.LoginUrl;
            if (string.IsNullOrWhiteSpace(redirectUrl)) throw;

            Logger.InfoFormat("Navigate to AAD B2C login URL {0}.", redirectUrl);
            ((dynamic)JavaScriptViewModel).RedirectTo(redirectUrl);
        }
        catch (Exception e)
        {
            Logger.Error("Failed to authenticate user.", e);
            throw;
        }
    }

    /// <summary>
    /// Asks the object factory for a controller on each use; this class keeps no reference to it.
    /// </summary>
    private ILoginStateController CreateLoginStateController() => objectFactory.Create<ILoginStateController>();

    /// <summary>
    /// Only redirects the browser to the configured logout URL; awaiting a completed task keeps the
    /// async command signature.
    /// </summary>
    [RamphastosCommand]
    public async Task Aadb2cLogoutCommand()
    {
        var logoutUrl = aadb2cConfiguration.LogoutUrl;
        Logger.DebugFormat("Navigate to AAD B2C logout URL {0}.", logoutUrl);
        ((dynamic)JavaScriptViewModel).RedirectTo(logoutUrl);
        await Task.CompletedTask;
    }

    /// <summary>
    /// Takes a URL-encoded query string, decodes it, parses it and passes on the SAMLResponse
    /// value. Example: "SAMLResponse%3Dabc%26RelayState%3Dx" decodes to
    /// "SAMLResponse=abc&amp;RelayState=x", which yields "abc". A missing key gives null, which the
    /// next method refuses.
    /// </summary>
    [RamphastosCommand]
    public async Task TrySamlLoginCommandWithQuery(string queryRaw)
    {
        try
        {
            var currentSessionId = RamphastosExecutionContext.GetCurrentExecutingSessionId();

            Logger.DebugFormat("Current session ID '{0}'", currentSessionId);
            Logger.DebugFormat("Query length: '{0}'", queryRaw?.Length ?? 0);

            if (string.IsNullOrEmpty(currentSessionId))
            {
                Logger.Debug("No session ID - nothing will work.");
                return;
            }

            // Checked here so an ongoing login is not disturbed even before the response is
            // parsed.
            if (LoggingIn)
            {
                Logger.Debug("Login is currently in progress. Method not allowed now.");
                return;
            }

            var decoded = HttpUtility.UrlDecode(queryRaw);
            if (string.IsNullOrEmpty(decoded))
            {
                Logger.Debug("SAML query is empty.");
                return;
            }

            var collection = HttpUtility.ParseQueryString(decoded);
            var samlResponse = collection.Get("SAMLResponse");

            await TrySamlLoginCommandWithSamlResponse(samlResponse)
                .ConfigureAwait(true);
        }
        catch (Exception e)
        {
            Logger.Error("SAML login failed.", e);
            ShowErrorBoxViewModel(e.Message);
        }
    }

    /// <summary>
    /// Raising the change makes the client read SamlRequestUrl again, which builds a fresh request.
    /// </summary>
    [RamphastosCommand]
    public void RecreateSamlRequestUrlCommand()
    {
        OnPropertyChanged(nameof(SamlRequestUrl));
    }

    /// <summary>
    /// The source cancels itself after ssoSignInPageLoadingTimeOutInterval; the using declaration
    /// disposes it once navigation has finished.
    /// </summary>
    [RamphastosCommand]
    public async Task NavigateToSignOnUrlCommand()
    {
        using var cancellationTokenSource = new CancellationTokenSource(ssoSignInPageLoadingTimeOutInterval);
        await NavigateToSignOnUrl(cancellationTokenSource.Token);
    }

    [RamphastosCommand]
    public async Task NavigateToLogOutUrlCommand()
    {
        await NavigateToLogOutUrl();
    }
    
    /// <summary>
    /// On timeout GetSignOnUrl yields an empty string, and that empty string is still passed to
    /// RedirectTo.
    /// </summary>
    private async Task NavigateToSignOnUrl(CancellationToken cancellationToken)
    {
        var signOnUrl = await GetSignOnUrl(cancellationToken);

        Logger.DebugFormat("Navigate to SSO login URL {0}.", signOnUrl);
        ((dynamic)JavaScriptViewModel).RedirectTo(signOnUrl);
    }

    /// <summary>
    /// SamlLogoutUrl can be empty when SSO is off or there is no session; the logout context is
    /// cleared after the redirect either way.
    /// </summary>
    private async Task NavigateToLogOutUrl()
    {
        var logoutUrl = SamlLogoutUrl;

        ((dynamic)JavaScriptViewModel).RedirectTo(logoutUrl);

        IsLogoutContext = false;
        await Task.CompletedTask;
    }

    /// <summary>
    /// Polls SamlRequestUrl every 500 ms on a pool thread until it is non-blank or the token is
    /// cancelled; the double negation in the loop reads as "while blank". Waiting on the token's
    /// wait handle ends a pause early when cancellation fires. Example: if a session appears after
    /// 1.2 s, reads at 0, 0.5 and 1.0 s are blank and the read at 1.5 s returns the URL.
    /// </summary>
    private async Task<string> GetSignOnUrl(CancellationToken cancellationToken)
    {
        return await Task.Run(
            function: () =>
            {
                string signOnUrl;
                while (!(!string.IsNullOrWhiteSpace(signOnUrl = SamlRequestUrl)) &&
                       !cancellationToken.IsCancellationRequested)
                {
                    cancellationToken.WaitHandle.WaitOne(TimeSpan.FromMilliseconds(500));
                }

                // Cancellation wins: if the token is cancelled when the loop ends, the result is
                // empty even if the last read produced a URL.
                if (cancellationToken.IsCancellationRequested)
                {
                    return string.Empty;
                }

                return signOnUrl;
            });
    }


    /// <summary>
    /// Raising the change makes the client re-read IsSamlResponseAvailable against the stored
    /// response.
    /// </summary>
    [RamphastosCommand]
    public void RecreateIsSamlResponseAvailableCommand()
    {
        OnPropertyChanged(nameof(IsSamlResponseAvailable));
    }

    /// <summary>
    /// Logs in with a SAML response already stored on UserDbConnection. The guards run in order:
    /// SSO skipped or disabled, login running, no session, no stored response. The finally clears
    /// the response on every path, early returns included, so a stored response feeds at most one
    /// attempt.
    /// </summary>
    [RamphastosCommand]
    public async Task TrySamlLoginCommand()
    {
        try
        {
            Logger.DebugFormat("SAML login command.");

            ClearErrorBoxViewModel();

            if (SkipSso || false == IsSamlSsoEnabled)
            {
                Logger.Debug("Skip SAML login.");
                return;
            }

            if (LoggingIn)
            {
                Logger.Debug("Login already in process...");
                return;
            }

            var currentSessionId = RamphastosExecutionContext.GetCurrentExecutingSessionId();
            if (string.IsNullOrEmpty(currentSessionId))
            {
                Logger.Debug("There is no session ID - cannot do the SAML login.");
                return;
            }

            var samlSsoResponse = UserDbConnection.GetSamlSsoResponse();
            if (string.IsNullOrEmpty(samlSsoResponse))
            {
                Logger.DebugFormat("The SAML response in the user db connection is undefined for session ID '{0}'. Cannot do the login.", currentSessionId);
                return;
            }

            // The login enum is read only to be logged.
            var loginEnum = UserDbConnection.GetLoginEnum();
            Logger.DebugFormat("SAML login request. Login enum: '{0}' | session ID '{1}'", 
                loginEnum, currentSessionId);

            await LoginInternalAsync().ConfigureAwait(true);
        }
        catch (Exception e)
        {
            Logger.Error("SAML login failed.", e);
            ShowErrorBoxViewModel(LiteralsResx.LOGON_FAILED);
        }
        finally
        {
            ClearSamlResponse();
        }
    }

    /// <summary>
    /// Clearing means writing an empty string. A failure is only logged, so it never escapes the
    /// finally blocks that call this.
    /// </summary>
    private void ClearSamlResponse()
    {
        try
        {
            UserDbConnection.SetSamlSsoResponse("");
        }
        catch (Exception e)
        {
            Logger.Error("SAML clearing failed.", e);
        }
    }

    /// <summary>
    /// Stores the given response on the connection and runs LoginInternalAsync.
    /// TrySamlLoginCommandWithQuery calls it too, so its own catch handles that route's login
    /// failures. The response is cleared afterwards in every case.
    /// </summary>
    [RamphastosCommand]
    public async Task TrySamlLoginCommandWithSamlResponse(string? samlResponse)
    {
        try
        {
            Logger.DebugFormat("SAML login command. Ready: '{0}'", !string.IsNullOrEmpty(samlResponse));

            if (SkipSso || false == IsSamlSsoEnabled || string.IsNullOrEmpty(samlResponse))
            {
                Logger.DebugFormat("Cannot login with SAML - Skip='{0}' | Enabled='{1}' | Response='{2}'",
                    SkipSso, IsSamlSsoEnabled, !string.IsNullOrEmpty(samlResponse));
                return;
            }

            if (LoggingIn)
            {
                Logger.Debug("Login in process...");
                return;
            }

            var currentSessionId = RamphastosExecutionContext.GetCurrentExecutingSessionId();
            if (string.IsNullOrEmpty(currentSessionId))
            {
                Logger.Debug("There is no session ID - cannot do the SAML login.");
                return;
            }

            // LoginInternalAsync takes no arguments, so this method passes the response on only by
            // storing it on UserDbConnection.
            UserDbConnection.SetSamlSsoResponse(samlResponse);
            Logger.DebugFormat("SAML response set on connection with session ID '{0}'.", currentSessionId);

            await LoginInternalAsync().ConfigureAwait(true);
        }
        catch (Exception e)
        {
            Logger.Error("SAML login failed.", e);
            ShowErrorBoxViewModel(LiteralsResx.LOGON_FAILED);
        }
        finally
        {
            ClearSamlResponse();
        }
    }

    /// <summary>
    /// Example: with SAML SSO on and AllowToDisableSso false this is false, and LoginCommand
    /// returns without any message; with SSO off it is true whatever the other flag says.
    /// </summary>
    protected virtual bool CanBypassSingleSignOn => !samlSsoConfiguration.SamlSsoEnabled || samlSsoConfiguration.AllowToDisableSso;

    /// <summary>
    /// u is the user name and p the plain password. The password is encoded by a scoped
    /// IPasswordEncryptor before it is stored on the connection, while the Password property keeps
    /// p as given.
    /// </summary>
    [RamphastosCommand]
    public async Task LoginCommand(string u, string p)
    {
        try
        {
            Logger.DebugFormat("Manual login command. User: '{0}'", u);
            

            if (false == CanBypassSingleSignOn)
            {
                Logger.Warn("It is not allowed in the configuration to disable SSO.");
                return;
            }

            UserName = u;
            Password = p;

            var encryptor = DiContainer.CreateScoped<IPasswordEncryptor>();
            var encrypted = encryptor.EncodePassword(p);
            UserDbConnection.SetColibriUserCredentials(u, encrypted);

            await LoginInternalAsync().ConfigureAwait(true);
        }
        catch (SessionInvalidException)
        {
            if (classicUi.UseClassicMode())
            {
                throw new WrongUsernameOrPasswordException();
            }
            
            ShowErrorAndLogDetails(Logger, LiteralsResx.WRONG_USERNAME_OR_PASSWORD, ColibriModuleEnum.ColibriDomainModule, nameof(LoginCommand));
        }
        catch (Exception ex)
        {
            if (classicUi.UseClassicMode())
            {
                throw;
            }
            
            ShowErrorAndLogDetails(Logger, ex, ColibriModuleEnum.ColibriDomainModule, nameof(LoginCommand));
        }
    }

    /// <summary>
    /// Hook run after a successful database version check and before the transition; does nothing
    /// here.
    /// </summary>
    protected virtual async Task UpdateDatabaseConnectionsAsync()
    {
        await Task.CompletedTask;
    }

    /// <summary>
    /// Hook run after the EULA check and before the principal is updated; does nothing here.
    /// </summary>
    protected virtual async Task CheckSubProcess()
    {
        await Task.CompletedTask;
    }

    /// <summary>
    /// A false result stops LoginInternalAsync right after the online login, with no error shown
    /// here and no transition.
    /// </summary>
    protected virtual async Task<bool> CheckSqlServerVersion()
    {
        return await Task.FromResult(true);
    }

    /// <summary>
    /// Called before the connection step and again after any failure that is not a
    /// UserFriendlyException; does nothing here.
    /// </summary>
    protected virtual void UpdateUserPrincipal()
    {
    }

    /// <summary>
    /// Marshals the whole attempt onto the UI thread with CancellationToken.None, so the wrapper
    /// cannot be cancelled, though the inner steps use RamphastosCancellationToken. Order:
    /// semaphore, EULA, CheckSubProcess, UpdateUserPrincipal, connection, online login, SQL Server
    /// check, database version check, connection update, transition.
    /// </summary>
    private async Task LoginInternalAsync()
    {
        await TryRunOnUiThreadAsync(
            func: async () =>
            {
                var waitSuccess = false; //init with false in case semaphore.wait fails

                try
                {
                    Logger.Debug("Login internal");

                    // A second caller returns at once instead of queuing on the semaphore behind
                    // the running attempt.
                    if (LoggingIn)
                    {
                        Logger.Warn("Already in login process. Stopped.");
                        return;
                    }

                    //'Login' is called twice. Try to limit to one.
                    waitSuccess = await logInSemaphoreSlim
                        .WaitAsync(Timeout.Infinite, RamphastosCancellationToken)
                        .ConfigureAwait(false);

                    // Announces that LoggingIn is now true.
                    OnPropertyChanged(nameof(LoggingIn));

                    ClearErrorBoxViewModel();

                    // The check runs after the slot is taken, so the finally releases it and the
                    // user can tick the box and try again.
                    if (eulaService.IsEulaRequired && !isEulaChecked)
                    {
                        ShowErrorBoxViewModel(LiteralsResx.EulaNotAccepted);
                        return;
                    }

                    await CheckSubProcess();

                    UpdateUserPrincipal();

                    await TrySetConnectionIfRequiredAsync(RamphastosCancellationToken);

                    await CreateLoginStateController().LoginToOnlineDbAsync(RamphastosCancellationToken)
                        .ConfigureAwait(true);

                    if (false == await CheckSqlServerVersion())
                    {
                        return;
                    }

                    // On a mismatch CheckDatabaseVersionAsync already shows its own error and
                    // moves to the logout state; the else branch then replaces that error box with
                    // UPDATE_CHECK_FAILED.
                    if (await CheckDatabaseVersionAsync(RamphastosCancellationToken).ConfigureAwait(true))
                    {
                        Logger.Debug("Correct database version.");

                        await UpdateDatabaseConnectionsAsync().ConfigureAwait(true);
                        await TriggerTransitionToMainAsync(RamphastosCancellationToken);
                        
                    }
                    else
                    {
                        Logger.Error(
                            "Wrong database version or update failed or connection to the database was not successful.");
                        ShowErrorBoxViewModel(LiteralsResx.UPDATE_CHECK_FAILED);
                    }
                }
                catch (UserFriendlyException ex)
                {
                    ShowErrorBoxViewModel(ex.Reason);
                }
                catch (Exception ex)
                {
                    var msg = "Error in LoginCommand: " + ex;
                    Logger.Error(msg);
                    ShowErrorBoxViewModel(ex.Message);

                    UpdateUserPrincipal();
                }
                finally
                {
                    //always release or logging in is blocked forever.
                    if (waitSuccess)
                    {
                        logInSemaphoreSlim.Release();
                    }

                    // The change notice for LoggingIn is raised on a pool thread and the task is
                    // discarded. In the web case it waits 3 s, so the client keeps seeing the old
                    // state for up to 3 s after the release.
                    _ = Task.Run(
                        function: async () =>
                        {
                            if (IsWebCase)
                            {
                                await Task.Delay(TimeSpan.FromSeconds(3));
                                OnPropertyChanged(nameof(LoggingIn));
                            }
                            else
                            {
                                OnPropertyChanged(nameof(LoggingIn));
                            }
                        });
                }

                // A return inside the try leaves the lambda once the finally has run, so the
                // culture is updated only when the try ran to its end or a catch handled the error
                // without throwing.
                Thread.CurrentThread.CurrentUICulture = colibriClaimsPrincipalProvider.ClaimsPrincipal.TryGetCultureOrDefault() ??
                                                   CultureInfo.CurrentUICulture;

                // In the web case formatting culture follows the UI culture as well.
                if (IsWebCase)
                {
                    Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture;
                }
            },
            cancellationToken: CancellationToken.None);
    }

    /// <summary>
    /// Follows the IsEnabled state of the injected additional-information command.
    /// </summary>
    public bool ShowAdditionalInformation => openAdditionalInformationCommand.IsEnabled;

    [RamphastosCommand]
    public void HelpCommand()
    {
        ServiceLocator.ObjectFactory.Create<IMainControllerPoco>().ToHelp();
    }

    public bool HasLicenseTypeSwitchPermission =>
        UserState.Principal.HasColibriPermission(Permission.LicenseType);

    [RamphastosCommand]
    public void ResetUiCommand()
    {
        ServiceLocator.ObjectFactory.Create<IMainControllerPoco>().ToResetUI();
    }

    [RamphastosCommand]
    public async Task AdditionalInformationCommand()
    {
        // Passes this view model to the injected command together with the session's cancellation
        // token.
        await openAdditionalInformationCommand.ExecuteAsync(this, RamphastosCancellationToken);
    }
    
    [RamphastosCommand]
    public async Task LicensesCommand()
    {
        await openThirdPartyLicensesCommand.ExecuteAsync(this, RamphastosCancellationToken);
    }
    
    [RamphastosCommand]
    public void AboutCommand()
    {
        ServiceLocator.ObjectFactory.Create<IMainControllerPoco>().ToAboutBox(true);
    }
    
    [RamphastosCommand]
    public void RegistrationCommand()
    {
        ServiceLocator.ObjectFactory.Create<IMainControllerPoco>().ToRegistration(true);
    }

    /// <summary>
    /// Empty here; derived view models can override it.
    /// </summary>
    public virtual void Dispose()
    {
    }

    /// <summary>
    /// Default does not change the connection; called just before the online login.
    /// </summary>
    protected virtual Task TrySetConnectionIfRequiredAsync(CancellationToken ct = default)
    {
        return Task.CompletedTask;
    }

    /// <summary>
    /// Checks the read-only database connection without cancellation and logs the checker's message
    /// when the version is incompatible.
    /// </summary>
    protected virtual async Task<bool> CheckDbVersionAsync()
    {
        var (valid, message) = await Factory.Create<IColibriDatabaseVersionCheck>()
            .CheckColibriVersionAsync(UserDbConnection.ReadonlyColibriDbConnection, CancellationToken.None)
            .ConfigureAwait(false);

        if (!valid) Logger.ErrorFormat("Incompatible database version: '{0}'", message);

        return valid;
    }

    /// <summary>
    /// Returns true for a compatible database. On a mismatch it shows an error, moves to the logout
    /// state and returns false. Exceptions are rethrown in classic mode and otherwise logged and
    /// turned into false; ct is used only for the logout step.
    /// </summary>
    private async Task<bool> CheckDatabaseVersionAsync(CancellationToken ct)
    {
        try
        {
            if (await CheckDbVersionAsync())
            {
                return true;
            }

            Logger.Error(LiteralsResx.IncompatibleDatabaseVersion);
            ShowErrorBoxViewModel(LiteralsResx.IncompatibleDatabaseVersion);
            await CreateLoginStateController().ToLogoutStateAsync(ct);

            return false;
        }
        catch (Exception ex)
        {
            if (classicUi.UseClassicMode())
            {
                throw;
            }
            
            Logger.Error("Could not check if the database version is Ok.", ex);
            return false;
        }
    }

    /// <summary>
    /// A null LoginWindowModel is only logged and the method returns without any error shown. A
    /// failed transition shows LOGON_FAILED, moves to the logout state and rethrows. In classic
    /// mode ShowErrorBoxViewModel throws first, so the logout step is not reached there.
    /// </summary>
    private async Task TriggerTransitionToMainAsync(CancellationToken ct)
    {
        try
        {
            if (LoginWindowModel == null)
            {
                Logger.Error("LoginWindowModel was null");
                return;
            }

            Logger.Debug("doing application-model transition to MainWindowModel.");

            await LoginWindowModel.DoTransitionToMainWindowModelAsync(ct);
        }
        catch (Exception exception)
        {
            Logger.Error("An error occurred during post-login transition.", exception);
            ShowErrorBoxViewModel(LiteralsResx.LOGON_FAILED);
            await CreateLoginStateController().ToLogoutStateAsync(ct);
            throw;
        }
    }

    /// <summary>
    /// Replaces the box rather than changing it, so bindings see a new ErrorViewModel instance.
    /// </summary>
    protected void ClearErrorBoxViewModel()
    {
        ErrorViewModel = new ErrorBoxViewModel("");
    }

    /// <summary>
    /// In classic mode the message becomes a thrown plain Exception instead of being displayed.
    /// Otherwise a new box is created whose second argument is true only outside the web case.
    /// </summary>
    protected void ShowErrorBoxViewModel(string m)
    {
        if (classicUi.UseClassicMode())
        {
            throw new Exception(m);
        }
        
        ErrorViewModel = new ErrorBoxViewModel(m, IsWebCase == false);
    }

    /// <summary>
    /// IsLocal and IsWebCase are expected to differ; when they are equal the mismatch is only
    /// logged.
    /// </summary>
    protected override void OnAttached()
    {
        if (IsWebCase == IsLocal)
            Logger.ErrorFormat("ViewModel IsLocal {0} does not match AppType {1}", IsLocal, appType);
    }

    /// <summary>
    /// A null principal is always rejected, but the authentication check is skipped for a fake
    /// user. Its identity reports authenticated anyway, because it has a non-empty authentication
    /// type.
    /// </summary>
    private ClaimsPrincipal GetCurrentAdUser()
    {
        var principal = IsFakingAdUser ? CreateFakeAdUser() : principalProvider.GetClaimsPrincipal();
        
        if (principal is null) throw new AuthenticationException("Cannot retrieve current claims principal");
        if (!IsFakingAdUser)
        {
            if (principal.Identity?.IsAuthenticated != true) throw new AuthenticationException("User not authenticated");
        }
            
        // Placeholder {1} takes the authentication type and {2} the authenticated flag, so the
        // arguments appear in a different order in the text.
        Logger.DebugFormat("User '{0}'; Is authenticated: {2} with type '{1}'.",
            principal.Identity?.Name, principal.Identity?.AuthenticationType, principal.Identity?.IsAuthenticated);

        return principal;
    }

    /// <summary>
    /// Both environment variables must be set. A missing one throws NullReferenceException, which
    /// is not an AuthenticationException, so Aadb2cLoginCommand rethrows it instead of redirecting.
    /// </summary>
    private static ClaimsPrincipal CreateFakeAdUser()
    {
        var identityName = Environment.GetEnvironmentVariable("FAKE_AD_USER_NAME") ??
                           throw new NullReferenceException("Fake AD user name not set");
        var identityOid = Environment.GetEnvironmentVariable("FAKE_AD_USER_IDENTIFIER") ??
                          throw new NullReferenceException("Fake AD user identifier not set");

        // Builds an identity with "oid" and "name" claims taken from the environment; the
        // non-empty authentication type makes IsAuthenticated true.
        var adUser = new ClaimsPrincipal(new ClaimsIdentity(new[]
        {
            new Claim("oid", identityOid),
            new Claim("name", identityName)
        }, "TestAuthentication"));

        return adUser;
    }
}
