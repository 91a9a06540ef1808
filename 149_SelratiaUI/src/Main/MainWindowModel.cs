/*
 * Top-level window model for the main application. Initialize sets the title, creates
 * MainViewModel as the root view model and, if its initialization reports failure, blocks while
 * the window switches to the login application model; any exception there is logged and rethrown
 * as UnusableStateException. OnRoute maps browser routes: login routes or a logged-out state
 * trigger the same login transition, routes starting with main are resolved against
 * MainViewModel's routing children, and anything else is left unhandled. The login transition
 * creates a fresh session-id claim and requests authentication with a factory that builds and
 * initializes a new login application model.
 */
using System;
using System.Collections.Generic;
using Selratia.Startup.Common.Abstractions;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Ui.Login;
using Selratia.Ui.Main.ViewModels;
using ObriLin.Core;
using System.Linq;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;
using static Selratia.Domain.Constants.ToastModel;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Abstractions;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Interfaces;
using Selratia.Domain.Interfaces.Biz.AppState;

namespace Selratia.Ui.Main
{
    /// <summary>
    /// Gets all collaborators through its constructor; everything else it changes lives in
    /// base-class properties such as RootViewModel, WindowTitle, Icon and ApplicationModel.
    /// </summary>
    public class MainWindowModel : ColibriWindowModel, IMainWindowModel
    {
        private readonly IObjectFactory objectFactory;
        private readonly LoginApplicationModelFactory loginApplicationModelFactory;
        private readonly IColibriLogger log;
        private readonly IApplicationHelper applicationHelper;
        private readonly IAppType appType;
        private readonly IColibriSessionIdGenerator selratiaSessionIdGenerator;
        private readonly ISamlSsoConfiguration samlSsoConfiguration;
        private readonly IAadb2cConfiguration aadb2cConfiguration;

        public MainWindowModel(IObjectFactory objectFactory, LoginApplicationModelFactory loginApplicationModelFactory, IColibriLogger log, IApplicationHelper applicationHelper, IAppType appType, IColibriSessionIdGenerator selratiaSessionIdGenerator, ISamlSsoConfiguration samlSsoConfiguration, IAadb2cConfiguration aadb2cConfiguration)
        {
            this.objectFactory = objectFactory;
            this.loginApplicationModelFactory = loginApplicationModelFactory;
            this.log = log;
            this.applicationHelper = applicationHelper;
            this.appType = appType;
            this.selratiaSessionIdGenerator = selratiaSessionIdGenerator;
            this.samlSsoConfiguration = samlSsoConfiguration;
            this.aadb2cConfiguration = aadb2cConfiguration;
        }

        /// <summary>
        /// The title is set before RootViewModel exists, so in the desktop case
        /// SetCurrentWindowTitle finds no name and uses the bare application name.
        /// </summary>
        protected override void Initialize()
        {
            SetCurrentWindowTitle();
            
            try
            {
                MainViewModel mainView = objectFactory.Create<MainViewModel>();
                RootViewModel = mainView;

                bool initializeSuccess = mainView.Initialize(this);
                if (!initializeSuccess)
                {
                    // Initialize is synchronous, so the async transition runs on a thread-pool
                    // thread and is waited on; Task.Run unwraps the returned task, so Wait covers
                    // the whole transition.
                    Task task = Task.Run(() =>
                    {
                        return DoTransitionToLoginWindowModelAsync(CancellationToken.None);
                    });
                    task.Wait();
                }
            }
            catch (System.Exception ex)
            {
                log.Error("Error while trying to create MainWindowModel", ex);
                // The caught exception is only logged; callers receive UnusableStateException
                // without it attached as an inner exception.
                throw new UnusableStateException();
            }

            // The icon is set only in the web case and only after the root view setup succeeded,
            // since the catch above always rethrows.
            if (appType.IsWebCase)
            {
                Icon = objectFactory.Create<IIconModule>().IconResource;
            }
        }

        /// <summary>
        /// Web builds show only the application name; otherwise a non-empty name from an
        /// IWindowName root view model is prefixed, e.g. name 'X' and application 'Y' give 'X - Y'.
        /// Any failure is logged and leaves the previous title in place.
        /// </summary>
        internal void SetCurrentWindowTitle()
        {
            try
            {
                var applicationName = applicationHelper.ApplicationName;
                if (appType.IsWebCase)
                {
                    WindowTitle = applicationName;
                    return;
                }

                var name = (RootViewModel as IWindowName)?.TryGetName() ?? "";
                WindowTitle = string.IsNullOrEmpty(name) ? applicationName : $"{name} - {applicationName}";
            }
            catch (System.Exception ex)
            {
                log.Error("Could not set window title.", ex);
            }
        }

        /// <summary>
        /// Traced through OnRoute, 'main/library' is resolved as the child 'library' of
        /// MainViewModel with no arguments.
        /// </summary>
        public override string DefaultRoute
        {
            get { return "main/library"; }
        }

        internal async Task DoTransitionToLoginWindowModelAsync(CancellationToken transitionCancellationToken)
        {
            // A new session id is generated on every transition and carried as the only claim of
            // the identity passed to the authentication request.
            var claim = new Claim("http://obrilin.com/claims/sessionid", selratiaSessionIdGenerator.CreateNew());
            var claimsIdentity = new ClaimsIdentity(new List<Claim> { claim });

            // The factory passed here supplies the next application model; when either SSO
            // configuration is enabled, the login model is built inside a SamlSsoLogoutContext
            // scope that is disposed right after.
            OnAuthenticationRequested(claimsIdentity, "Logout", cancellationToken =>
            {
                if (samlSsoConfiguration.SamlSsoEnabled || aadb2cConfiguration.IsEnabled)
                {
                    using (new SamlSsoLogoutContext())
                    {
                        return GetLoginApplicationModel();
                    }
                }

                return GetLoginApplicationModel();
            }, null, false);

            // Initializes the current ApplicationModel once the authentication request has been
            // issued.
            ApplicationModel.Initialize();
        }

        /// <summary>
        /// Base disposal runs first, then the root view model is disposed if it implements
        /// IDisposable.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            (RootViewModel as System.IDisposable)?.Dispose();
        }

        public override void OnRoute(string route, out bool handled, out string newRoute)
        {
            try
            {
                log.DebugFormat("On route '{0}'.", route);
                // 'login', 'login/' and any route while logged out all lead to the login
                // transition; the route is reported as handled and unchanged.
                if (route == "login" || route == "login/" ||
                    objectFactory.Create<ILoginStateController>().IsLoggedOut())
                {
                    handled = true;
                    newRoute = route;

                    Task task = Task.Run(() =>
                    {
                        // Unlike the call from Initialize, this transition gets a token that
                        // cancels after 10 seconds.
                        return DoTransitionToLoginWindowModelAsync(new CancellationTokenSource(TimeSpan.FromSeconds(10)).Token);
                    });
                    task.Wait();
                }
                else if (route == "main" || route == "main/")
                {
                    handled = true;
                    newRoute = route;
                }
                else if (route != null && route.StartsWith("main"))
                {
                    if (RootViewModel is MainViewModel mainViewModel)
                    {
                        // For 'main/shade/5', routeParams is '/shade/5'; its first character is
                        // removed, subRoute becomes 'shade' and subRouteArguments is ['5'].
                        var routeParams = route["main".Length..];
                        if (routeParams.Length > 0)
                        {
                            routeParams = routeParams.Remove(0, 1);
                            var arguments = routeParams.Split('/').ToList();
                            var subRoute = arguments.First();
                            string[] subRouteArguments = arguments.Skip(1).ToArray();

                            var subViewModel = mainViewModel.ResolveRoutingChild(subRoute, subRouteArguments);
                            handled = true;
                            // A resolved child without IRouting is only logged; routing still
                            // counts as handled and the new route falls back to 'main/'.
                            if (!(subViewModel is IRouting))
                            {
                                log.InfoFormat("ViewModel '{0}' for route '{1}' does not implement routing interface.", subViewModel?.GetType(), route);
                            }

                            newRoute = (subViewModel as IRouting)?.GetRoute() ?? "main/";
                            // Arguments reach children implementing IRoutingParams for every
                            // sub-route except MainMenuCommand.
                            if (subRoute != "MainMenuCommand")
                            {
                                (subViewModel as IRoutingParams)?.Set(subRouteArguments);
                            }

                            return;
                        }
                    }

                    // Since 'main' and 'main/' are caught earlier, this point is reached only when
                    // the root view model is not a MainViewModel.
                    handled = false;
                    newRoute = null;
                }
                else
                {
                    handled = false;
                    newRoute = null;
                }
            }
            catch (System.Exception ex)
            {
                // Any exception while routing is logged and reported as an unhandled route.
                log.Error("Routing failed.", ex);
                handled = false;
                newRoute = null;
            }
        }

        /// <summary>
        /// Shows a routing-error toast through the root view model when it is a ColibriViewModel,
        /// then stays on the root view model.
        /// </summary>
        public override RamphastosViewModel OnRouteNotFound()
        {
            log.Debug("Route not found.");
            if (RootViewModel is ColibriViewModel viewModel)
            {
                viewModel.ShowMessage(LiteralsResx.CouldNotFindRouteOrError, LiteralsResx.RoutingError, ToastrTypeEnum.Success, ToastrMessageTypeEnum.ToastWarning, new ExceptionWithStacktrace());
            }
            
            return RootViewModel;
        }

        /// <summary>
        /// Builds a new login application model and initializes it before returning it to the
        /// authentication request.
        /// </summary>
        private RamphastosApplicationModel GetLoginApplicationModel()
        {
            var loginApplicationModel = loginApplicationModelFactory.CreateLoginApplicationModel();
            loginApplicationModel.Initialize();

            return loginApplicationModel;
        }
    }
}
