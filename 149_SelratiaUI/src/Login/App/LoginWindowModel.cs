/*
 * Drives the login window and the switch to the main application. The constructor builds a
 * LoginViewModel as root and links it back to this window. Initialize sets the icon in the web
 * case and starts the view model's async initialization on the UI thread.
 * DoTransitionToMainWindowModelAsync copies the user's claims, adds a fresh session-id claim, and
 * passes a callback to OnAuthenticationRequested; the callback builds and prepares the main
 * application model. Routing keeps the user on login: routes starting with main are redirected to
 * login, and both the login route and unknown routes get a new LoginViewModel.
 */
using System;
using System.Collections.Generic;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.RepositoryExtensions.Settings;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Startup.Common.Abstractions;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Main;
using Selratia.Ui.Main.App;
using Selratia.Ui.Login.ViewModels;
using Selratia.Ui.Main.ViewModels;
using Newtonsoft.Json;
using ObriLin.Core;
using ObriLin.Core.Routing;

namespace Selratia.Ui.Login.App;

public class LoginWindowModel : RamphastosWindowModel
{
    private readonly IObjectFactory objectFactory;
    private readonly IColibriLoggerSingleton logger;
    private readonly IAppType appType;
    private readonly MainApplicationModelFactory applicationModelFactory;
    private readonly IColibriSessionIdGenerator selratiaSessionIdGenerator;

    /// <summary>
    /// This is null when the root is not a BaseLoginViewModel, for example when construction failed
    /// before the root was set; JsonIgnore keeps it out of Newtonsoft serialization.
    /// </summary>
    [JsonIgnore]
    public BaseLoginViewModel? LoginViewModel => RootViewModel as BaseLoginViewModel;
    
    #region Constructors

    public LoginWindowModel(
        IObjectFactory objectFactory,
        IApplicationHelper applicationHelper,
        MainApplicationModelFactory applicationModelFactory,
        IColibriLoggerSingleton logger,
        IAppType appType,
        IColibriSessionIdGenerator selratiaSessionIdGenerator)
    {
        this.appType = appType;
        this.selratiaSessionIdGenerator = selratiaSessionIdGenerator;

        // A failure in this block is logged and swallowed, so the object can exist without a root
        // view model or window title.
        try
        {
            this.objectFactory = objectFactory;
            this.applicationModelFactory = applicationModelFactory;
            this.logger = logger;
            var loginViewModel = CreateLoginViewModel();
            loginViewModel.LoginWindowModel = this;

            RootViewModel = loginViewModel;

            WindowTitle = applicationHelper.ApplicationName;
        }
        catch (Exception e)
        {
            logger.Error("Error while trying to create LoginWindowModel", e);
        }
    }

    #endregion

    protected override void Initialize()
    {
        if (appType.IsWebCase)
        {
            var iconModule = objectFactory.Create<IIconModule>();
            Icon = iconModule.IconResource;
        }

        // The initialization is scheduled on the UI thread and not awaited here; exceptions from
        // InitAsync are logged as warnings, not propagated.
        ApplicationModel.TryRunOnUiThreadAsync(async () =>
        {
            try
            {
                await LoginViewModel.InitAsync().ConfigureAwait(continueOnCapturedContext: false);
            }
            catch (Exception e)
            {
                logger.Warn($"Error during initialization of {this.GetType().Name}", e);
            }
        });
    }

    internal async Task DoTransitionToMainWindowModelAsync(CancellationToken transitionCancellationToken)
    {
        // The pattern match fails when there is no principal or identity and also when the
        // identity is some other type; both cases throw.
        if (!(objectFactory.Create<IUserState>().Principal?.Identity is ClaimsIdentity identity))
        {
            throw new Exception("Identity of userState.Principal is not a ClaimsIdentity!");
        }

        var sessionidClaim = new Claim("http://obrilin.com/claims/sessionid", selratiaSessionIdGenerator.CreateNew());

        // The new identity is built from a copied list of the claims plus the session-id claim, so
        // the current identity is left unchanged.
        var clonedIdentity = new ClaimsIdentity(new List<Claim>(identity.Claims) { sessionidClaim });

        // The callback builds and returns the main application model; its single argument is
        // forwarded to both settings-repository reads.
        base.OnAuthenticationRequested(clonedIdentity, "Login", _ =>
        {
            var applicationModel = applicationModelFactory.CreateApplicationModel();
            applicationModel.Initialize();

            if (appType.IsColibri)
            {
                // A failed read of the PowerBI URL setting is only logged, so the transition
                // continues; when the setting exists, its blob is added as a manipulatable popup
                // authority.
                try
                {
                    var repo = objectFactory.Create<ISettingsRepository>();
                    
                    var settings = repo.GetSingle(SettingsKey.PowerBiUrlSettingsOid, _);
                    if (settings != null)
                    {
                        var powerBiUrl = settings.SettingsBlob;
                        applicationModel.ManipulatablePopupAuthorities.Add(powerBiUrl);
                    }
                    else
                    {
                        logger.Debug("No settings for a powerBi URL found. No need to register url authority manipulation for this case.");
                    }
                }
                catch (Exception e)
                {
                    logger.Error("Failed to load PowerBi url and set it as manipulatable popup authority. Attempts to open links from PowerBi will not yield the desired result.", e);
                }
            }

            var mainWindowModel = applicationModel.DefaultWindowModel!;

            var viewModel = mainWindowModel.RootViewModel;

            if (viewModel is MainViewModel mainViewModel)
            {
                // Wait blocks until the on-login settings are read and, if OpenLibrary is set,
                // until navigation to the library finishes, so the model is returned only
                // afterwards.
                Task.Run(async () =>
                {
                    var onLoginSettings = await objectFactory.Create<ISettingsRepository>()
                                                             .GetOnLoginSettingsAsync(_).ConfigureAwait(true);
                    if (onLoginSettings != null && onLoginSettings.OpenLibrary)
                    {
                        await mainViewModel.NavigationBarViewModel.NavigateAsync(ColibriCommandType.OpenLibraryColibriCommand.HumanReadableName).ConfigureAwait(true);
                    }
                }).Wait();
            }
            else
            {
                logger.Error("Expected to work with a 'MainViewModel' instance as root view-model. Could not load library.");
            }

			if (appType.IsWebCase)
            {
                mainWindowModel.UpdateRoutingUrl();
            }

            return applicationModel;
        });
    }

    #region Routing

    public override void OnRoute(string route, out bool handled, out string? newRoute)
    {
        // A route beginning with main, such as main/library, is rewritten to login and marked
        // handled; other routes pass through with newRoute null.
        if (route.StartsWith("main"))
        {
            logger.Debug("We want to stay on login.");
            handled = true;
            newRoute = "login";
        }
        else
        {
            handled = false;
            newRoute = null;
        }
    }

    public override RamphastosViewModel? ResolveRoutingChild(string route, params string[] routeArguments)
    {
        // Only the exact route login yields a child, and each call creates a new view model linked
        // to this window.
        if (route == "login")
        {
            logger.Debug("Resolve routing child lead to login.");

            var loginViewModel = CreateLoginViewModel();
            loginViewModel.LoginWindowModel = this;

            return loginViewModel;
        }

        return null;
    }

    public override RamphastosViewModel OnRouteNotFound()
    {
        // An unknown route falls back to a fresh login view model.
        var loginViewModel = CreateLoginViewModel();
        loginViewModel.LoginWindowModel = this;

        return loginViewModel;
    }

    #endregion

    private LoginViewModel CreateLoginViewModel()
    {
        return objectFactory.Create<LoginViewModel>();
    }
}
