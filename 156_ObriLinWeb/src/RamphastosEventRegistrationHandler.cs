/*
 * Connects three kinds of session events to SignalR hub calls: application-model transitions,
 * authentication requests and requests to open a new view. Each Register method builds a delegate
 * that captures the session container, subscribes it to the container or its application model,
 * and returns it so the matching Unregister method can detach that same instance. A transition
 * builds a new session container, caches it under the session claim value and can call run on
 * client connections. Authentication can switch the session id while holding a lock on the
 * connection manager, can create a new application model, and then pushes a fresh access token to
 * the connections. Shared state lives in the static SessionCache and its SessionConnectionManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Security.Principal;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.SignalR;
using Newtonsoft.Json;
using ObriLin.Core;
using ObriLin.Core.Configuration;
using ObriLin.Core.Error;
using ObriLin.Core.Exceptions;
using ObriLin.Core.Logging;
using ObriLin.Core.Routing;
using ObriLin.Core.Threading;
using ObriLin.Web.Authorization;
using ObriLin.Web.Configuration;
using ObriLin.Web.Events;
using ObriLin.Web.Extensions;
using ObriLin.Web.Helpers;
using ObriLin.Web.Session;
using ObriLin.Web.Throttling;
using static ObriLin.Core.RamphastosApplicationModel;

namespace ObriLin.Web
{
    /// <summary>
    /// Holds no per-session state of its own. Everything tied to a session lives in the closures
    /// that the Register methods create, so one instance can serve many containers.
    /// </summary>
    public class RamphastosEventRegistrationHandler : IRamphastosEventRegistrationLiveCycle
    {
        /// <summary>
        /// Shared by all instances. Debug messages are wrapped in IsDebugEnabled checks, so their
        /// strings are only built when that level is on.
        /// </summary>
        private static readonly IRamphastosLogger Logger = RamphastosLogging.GetLogger(typeof(RamphastosEventRegistrationHandler));
        /// <summary>
        /// Supplies the principal of the current caller. Authentication reads the old session claim
        /// from it, and SwitchSessionClaim edits that identity's claims in place.
        /// </summary>
        private readonly IClaimsIdentityProvider _claimsIdentityProvider;
        /// <summary>
        /// Reaches clients by connection id from outside a hub method. Every client notification in
        /// this class goes through it.
        /// </summary>
        private readonly Microsoft.AspNetCore.SignalR.IHubContext<RamphastosHub> _hubContext;

        public RamphastosEventRegistrationHandler(
            IClaimsIdentityProvider claimsIdentityProvider,
            Microsoft.AspNetCore.SignalR.IHubContext<RamphastosHub> hubContext)
        {
            _claimsIdentityProvider = claimsIdentityProvider;
            _hubContext = hubContext;
        }

        /// <summary>
        /// Returns the subscribed delegate; pass it back to UnregisterForApplicationModelTransition
        /// to detach it.
        /// </summary>
        public ApplicationModelTransitionRequestHandler RegisterForApplicationModelTransition(ISessionContainer sessionContainer)
        {
            ApplicationModelTransitionRequestHandler transitionHandler =
                new ApplicationModelTransitionRequestHandler(
                    async (appModel, triggeringWindowModel) =>
                    {
                        // The connections of the window that triggered the transition receive the
                        // run call. The connections of every other window are stopped afterwards.
                        var connectionsForCaller = SessionCache.SessionConnectionManager.GetConnectionsToNotify(sessionContainer.SessionId, triggeringWindowModel.WindowId);
                        var oldConnectionIdsToNotify = new List<string>();
                        // Walks the windows of the current, pre-transition model. For example,
                        // with windows A, B and C and a trigger from B, the connections of A and C
                        // are collected for stopping and B's receive run.
                        foreach (var windowModel in sessionContainer.ApplicationModel.WindowModels)
                        {
                            if (windowModel.WindowId != triggeringWindowModel.WindowId)
                            {
                                oldConnectionIdsToNotify.AddRange(SessionCache.SessionConnectionManager.GetConnectionsToNotify(sessionContainer.SessionId, windowModel.WindowId));
                            }
                        }

                        // Builds a claim from the container's session id and leaves run at its
                        // default of true. The transition finishes before the other connections
                        // are stopped.
                        await DoAppModelTransition(sessionContainer, appModel, SessionClaimHelper.CreateSessionClaim(sessionContainer.SessionId), connectionsForCaller);
                        await _hubContext.StopConnections(oldConnectionIdsToNotify, "Session switched.", "The session has been switched in another tab or window. Please close this tab or window.");
                    });
            sessionContainer.ApplicationModel.ApplicationModelTransitionRequested += transitionHandler;

            return transitionHandler;
        }

        /// <summary>
        /// Replaces the session's container with one built from appModel under the same session id
        /// and principal. The new container is linked from the old one and cached under the claim
        /// value. When run is true, clients are then told to run the new default window.
        /// </summary>
        private async Task DoAppModelTransition(ISessionContainer sessionContainer,
            RamphastosApplicationModel appModel,
            Claim sessionClaim,
            IList<string> connectionsForNotification,
            bool run = true)
        {
            // Both flags are set on the old container before its replacement is cached under the
            // same claim value.
            sessionContainer.BlockFromCaching = true;

            if (Logger.IsDebugEnabled())
            {
                Logger.Debug($"Doing application-model transition for session '{sessionClaim.Value}'.");
            }
            sessionContainer.ApplicationModelTransitionTriggered = true;

            IRemoteController newRemoteController = RemoteControllerFactory.CreateRemoteController(sessionContainer as ISessionContainerInternal, appModel.DefaultWindowModel, false, sessionContainer.SessionId);
            // The new container keeps the old session id and principal, so only the application
            // model and remote controller change.
            ISessionContainerInternal newSessionContainer = SessionContainerFactory.Create(appModel, sessionContainer.SessionId, sessionContainer.SessionPrincipal, newRemoteController).EnsureIsSessionContainerInternal();
            sessionContainer.ContainerAfterAppModelTransition = newSessionContainer;

            // When the new default window has no routing URL, the old default window's route is
            // passed to HandleViewModelChange, so the client keeps its current route.
            if (appModel.DefaultWindowModel.RoutingUrl == null)
            {
                // meaning the user did not set any routing info.
                RamphastosWindowModel windowModel = appModel.DefaultWindowModel;
                RamphastosWindowModel existingWindowModel = sessionContainer.GetDefaultWindowController().WindowModel;
                string currentRoute = existingWindowModel.RoutingUrl;
                windowModel.HandleViewModelChange(null, windowModel.RootViewModel, currentRoute);
            }

            // Stores the new container under the claim value, which equals
            // sessionContainer.SessionId on the transition path.
            SessionCache.Instance.CacheSession(sessionClaim.Value, newSessionContainer);

            // Authentication passes false because it notifies clients through
            // SetQueryStringAccessToken instead of calling run.
            if (run)
            {
                // Disposing the using block ends the per-session single execution once run has
                // been called.
                using (var singleExecution = new SingleExecutionPerSession(sessionClaim.Value))
                {
                    // If the semaphore is busy and the old container still has queued
                    // server-to-client items, that queue is asked to abort. Run is called whether
                    // or not the semaphore was obtained.
                    var couldAcquireSemaphore = await singleExecution.CanExecute();
                    if (!couldAcquireSemaphore)
                    {
                        var container = sessionContainer as ISessionContainerInternal;
                        if (container?.ServerToClientExecutionCache != null && container.ServerToClientExecutionCache.HasItems)
                        {
                            Logger.Debug("Could not obtain semaphore, required to abort server to client queue.");
                            await container.ServerToClientExecutionCache.RequestAbortAsync();
                        }
                    }

                    if (Logger.IsDebugEnabled())
                    {
                        Logger.Debug("Calling run after application-model transition.");
                    }
                    await _hubContext.CallRun(appModel.DefaultWindowModel, new ClientConnectionConfig(), connectionsForNotification);
                }
            }
        }

        /// <summary>
        /// Returns the subscribed delegate for UnregisterForAuthentication. Any exception from
        /// model creation is kept and rethrown only after the clients have received the new token.
        /// </summary>
        public AuthenticationRequestHandler RegisterForAuthentication(ISessionContainer sessionContainer)
        {
            AuthenticationRequestHandler authenticationHandler =
                new AuthenticationRequestHandler(
                    async (claimsIdentity, reason, appModelCreatorFunction, parameters, forceRecreateSession) =>
                    {
                        // Kept until the end so that a failed model creation still lets the token
                        // be sent and the single executions be disposed before the throw.
                        Exception appModelCreationException = null;

                        // The token is written from the new identity, not the caller's current
                        // one.
                        var accessToken = RamphastosWebConfig.TokenHandler.WriteToken(claimsIdentity);
                        // Null when the new identity has no session claim. That case keeps the
                        // container's current session id instead of switching.
                        var sessionClaim = claimsIdentity.Claims.FirstOrDefault(c => c.Type == RamphastosConfig.SessionClaimType);

                        SingleExecutionPerSession newSessionIdSingleExecution = null;
                        SingleExecutionPerSession oldSessionIdSingleExecution = null;
                        IRamphastosSessionLockObject newSessionLockObject = null;
                        IRamphastosSessionLockObject oldSessionLockObject = null;

                        Claim oldSessionClaim;
                        if (sessionClaim != null)
                        {
                            // Reads the current principal before the switch, so this is the
                            // session claim that is about to be replaced.
                            var oldClaimsIdentity = _claimsIdentityProvider.GetClaimsPrincipal().Identity as ClaimsIdentity;
                            oldSessionClaim = SessionClaimHelper.GetSessionClaim(oldClaimsIdentity);
                            // Locking on the connection manager serialises concurrent sign-ins.
                            // Cancelling the previous operation, creating the lock objects and
                            // moving connections all happen as one step.
                            lock (SessionCache.SessionConnectionManager)
                            {
                                // Cancelling on the new session id's lock object lets a
                                // later sign-in for the same id signal this token. Each await
                                // point below checks it and returns early, so an older sign-in
                                // does not overwrite a newer one.
                                newSessionLockObject = SessionCache.SessionConnectionManager.GetLockObject(sessionClaim.Value);
                                newSessionLockObject.CancelOperationIfPermitted();
                                // These single executions are built from the lock objects without
                                // awaiting CanExecute here. They are disposed after the token has
                                // been sent.
                                newSessionIdSingleExecution = new SingleExecutionPerSession(newSessionLockObject);
                                oldSessionLockObject = SessionCache.SessionConnectionManager.GetLockObject(oldSessionClaim.Value);
                                oldSessionIdSingleExecution = new SingleExecutionPerSession(oldSessionLockObject);

                                if (Logger.IsDebugEnabled())
                                {
                                    Logger.Debug($"Session {oldSessionClaim.Value} has " + $"{SessionCache.SessionConnectionManager.GetConnectionsToNotify(oldSessionClaim.Value).Count} connection " + "before call to SwitchSessionClaim");
                                }

                                // Moves the container, cache entry, identity claim and connections
                                // from the old session id to the new one.
                                SwitchSessionClaim(sessionContainer as ISessionContainerInternal, sessionClaim, oldSessionClaim, reason);

                                if (Logger.IsDebugEnabled())
                                {
                                    Logger.Debug($"Session {sessionClaim.Value} has " + $"{SessionCache.SessionConnectionManager.GetConnectionsToNotify(sessionClaim.Value).Count} connection " + "after call to SwitchSessionClaim");
                                }
                                // Marks the new session id as awaiting reconnection of its
                                // clients.
                                SessionCache.SessionConnectionManager.SetSessionStatus(sessionClaim.Value, ConnectionStatus.PendingReconnect);
                            }
                        }
                        else
                        {
                            // Without a session claim the old and new claims are the same value,
                            // so the completion event later reports an unchanged id.
                            sessionClaim = SessionClaimHelper.CreateSessionClaim(sessionContainer.SessionId);
                            oldSessionClaim = sessionClaim;
                        }

                        // Only the branch with a session claim in the identity assigns this lock
                        // object; on the other branch it is still null here, so no cancellation
                        // applies. Each later cancellation check reads the same token.
                        if (newSessionLockObject?.CancellationToken.IsCancellationRequested == true)
                        {
                            return;
                        }
                        // Read after SwitchSessionClaim, which updated sessionContainer.SessionId
                        // and re-added the connections under it. This list therefore holds the
                        // moved connections.
                        IList<string> connectionsForNotification = SessionCache.SessionConnectionManager.GetConnectionsToNotify(sessionContainer.SessionId);
                        if (Logger.IsDebugEnabled())
                        {
                            // An empty list is only reported when debug logging is on, even though
                            // the message is logged at error level.
                            if (connectionsForNotification.Count == 0)
                            {
                                Logger.Error("No connection to notify during Authentication-Transition.");
                            }
                            foreach (var connectionId in connectionsForNotification)
                            {
                                Logger.Debug("Will need to notify connection: " + connectionId);
                            }
                        }

                        string routingUrlToNotify = null;
                        // With no creator function, no model is built and routingUrlToNotify stays
                        // null.
                        if (appModelCreatorFunction != null)
                        {
                            // The model is created inside an execution context for the new claim
                            // value and principal.
                            using (new RamphastosExecutionContext(sessionClaim.Value, new ClaimsPrincipal(claimsIdentity)))
                            {
                                if (Logger.IsDebugEnabled())
                                {
                                    Logger.Debug("Application-model creation was supplied to Authentication and will be executed to trigger an application-model transition.");
                                }
                                // A model is only built when no session is cached under the new
                                // claim value, unless recreation is forced.
                                if (!SessionCache.Instance.SessionExists(sessionClaim.Value) || forceRecreateSession)
                                {
                                    RamphastosApplicationModel appModel = null;
                                    try
                                    {
                                        // The token lets a later sign-in for the same id cancel
                                        // the creator. When no lock object exists, the default
                                        // token is passed, and it never signals cancellation.
                                        appModel = appModelCreatorFunction(newSessionLockObject?.CancellationToken ?? default);
                                        if (newSessionLockObject?.CancellationToken.IsCancellationRequested == true)
                                        {
                                            return;
                                        }
                                        appModel.Initialize();
                                        try
                                        {
                                            // Failing to read or parse the location is only logged
                                            // and does not stop the transition. The outer catch
                                            // also covers exceptions from TryGetLocation itself.
                                            if (LocationHelper.TryGetLocation(out var location))
                                            {
                                                try
                                                {
                                                    appModel.ApplicationUrl = new Uri(location);
                                                }
                                                catch (Exception ex3)
                                                {
                                                    Logger.Error("Error setting application url", ex3);
                                                }
                                            }
                                        }
                                        catch (Exception ex2)
                                        {
                                            Logger.Error("Error setting application url", ex2);
                                        }

                                        if (newSessionLockObject?.CancellationToken.IsCancellationRequested == true)
                                        {
                                            return;
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // Exceptions from the creator or from Initialize end up
                                        // here. If the creator returned and Initialize threw,
                                        // appModel is already non-null, so the transition below
                                        // still runs and the wrapped exception is still thrown at
                                        // the end.
                                        Logger.Error("Exception while trying to create application-model in Authentication. Application-model transition will not be executed.", ex);
                                        appModelCreationException = new AuthenticationRequestException("Exception while trying to create application-model in Authentication. Application-model transition will not be executed.", ex);
                                    }

                                    if (appModel != null)
                                    {
                                        if (Logger.IsDebugEnabled())
                                        {
                                            Logger.Debug("Application-model was successfully created. Application.model transition will be triggered");
                                        }
                                        var windowModel = appModel.DefaultWindowModel;
                                        // The default window is initialised before its routing URL
                                        // is checked.
                                        appModel.DefaultWindowModel.DoInitialize();

                                        // Unlike the plain transition path, no current route is
                                        // passed here, because the old window's route belongs to
                                        // the session being replaced.
                                        if (windowModel.RoutingUrl == null)
                                        {
                                            // meaning the user did not set any routing info.
                                            windowModel.HandleViewModelChange(null, windowModel.RootViewModel);
                                        }

                                        if (newSessionLockObject?.CancellationToken.IsCancellationRequested == true)
                                        {
                                            return;
                                        }

                                        // Run is false because clients pick up the new model
                                        // through the token call below, which carries the routing
                                        // URL.
                                        await DoAppModelTransition(sessionContainer, appModel, sessionClaim, connectionsForNotification, false);
                                        // Read after the transition, so the URL includes any route
                                        // set by HandleViewModelChange above.
                                        routingUrlToNotify = windowModel.RoutingUrl;

                                        // Reports the old and new session ids and the reason. The
                                        // two ids are equal when the identity had no session
                                        // claim.
                                        SessionCache.Instance.OnApplicationModelTransitionCompleted(
                                            new SessionIdChangeEventArgs(
                                                oldSessionClaim.Value,
                                                sessionClaim.Value,
                                                reason));
                                    }
                                }
                            }
                        }

                        if (newSessionLockObject?.CancellationToken.IsCancellationRequested == true)
                        {
                            return;
                        }

                        // Sends the new token and route to the connections. The route is null when
                        // no model was created.
                        await _hubContext.SetQueryStringAccessToken(accessToken, routingUrlToNotify, connectionsForNotification);

                        newSessionIdSingleExecution?.Dispose();
                        oldSessionIdSingleExecution?.Dispose();

                        if (appModelCreationException != null)
                        {
                            // Raised only after the clients have been notified and the single
                            // executions disposed.
                            throw appModelCreationException;
                        }
                    });
            sessionContainer.ApplicationModel.AuthenticationRequested += authenticationHandler;
            return authenticationHandler;
        }

        /// <summary>
        /// Moves the connections from the old session id to the new one. Example: container id s1
        /// with connections c1 and c2, new claim s2. The list [c1, c2] is captured, s1 is removed
        /// from the connection manager, the identity's claim is swapped, the container and cache
        /// switch to s2, and c1 and c2 are added under s2.
        /// </summary>
        private void SwitchSessionClaim(ISessionContainerInternal sessionContainer,
            Claim sessionClaim,
            Claim oldSessionClaim,
            object reason)
        {
            if (Logger.IsDebugEnabled())
            {
                Logger.Debug("switching session claim");
            }
            // Captured before TryRemoveSessionId, which would otherwise drop the old id's
            // connection list.
            IList<string> connectionsForCaller = SessionCache.SessionConnectionManager.GetConnectionsToNotify(sessionContainer.SessionId);

            // A failed removal only produces a warning, and the switch goes on.
            var removed = SessionCache.SessionConnectionManager.TryRemoveSessionId(oldSessionClaim.Value);
            if (!removed && Logger.IsWarnEnabled())
            {
                Logger.Warn("Could not remove sessionId");
            }

            // With no current principal, the identity edit is skipped while the session id switch
            // still happens.
            var claimsPrincipal = _claimsIdentityProvider.GetClaimsPrincipal();
            if (claimsPrincipal != null)
            {
                var claimsIdentity = claimsPrincipal.Identity as ClaimsIdentity;
                // Throwing here leaves the old id already removed from the connection manager
                // while the container still has the old id.
                if (claimsIdentity == null)
                {
                    Logger.Error("Context.User.Identity seems not to be of type ClaimsIdentity. Could not retrieve session claim.");
                    throw new Exception("Context.User.Identity seems not to be of type ClaimsIdentity. Could not retrieve session claim.");
                }
                claimsIdentity.RemoveClaim(oldSessionClaim);
                claimsIdentity.AddClaim(sessionClaim);
            }

            // Holding the container's ExecutionContextInfoLock keeps the id update and the cache
            // switch together for any code that takes the same lock.
            lock (sessionContainer.ExecutionContextInfoLock)
            {
                sessionContainer.UpdateSessionId(sessionClaim.Value);
                SessionCache.Instance.SwitchSessionId(oldSessionClaim.Value, sessionClaim.Value, reason);
            }

            // Each captured connection is registered again under the new id.
            foreach (var connectionId in connectionsForCaller)
            {
                //Finally add the connectionId to the sessionId
                SessionCache.SessionConnectionManager.AddConnectionIdToSession(sessionClaim.Value, null, connectionId, true);
            }
        }

        /// <summary>
        /// Finds the origin window's remote controller when the event fires. Its connections are
        /// told to open the window named by args.WindowId.
        /// </summary>
        public OpenViewRequestedEventHandler RegisterForOpenViewRequested(ISessionContainer sessionContainer)
        {
            OpenViewRequestedEventHandler openViewRequestedEventHandler = new OpenViewRequestedEventHandler(async (sender, args) => await TriggerNewView(args.WindowId, sessionContainer.GetRemoteController(args.OriginWindowId)));
            sessionContainer.OpenViewRequested += openViewRequestedEventHandler;
            return openViewRequestedEventHandler;
        }

        private async Task TriggerNewView(string windowId, IRamphastosController controller)
        {
            var remoteController = controller.EnsureIsRemoteController();

            // Read outside the try block, so the error page can be sent to the same connections.
            IList<string> connectionIdsForNotification = SessionCache.SessionConnectionManager.GetConnectionsToNotify(remoteController);
            try
            {
                using (var singleExecution = new SingleExecutionPerSession(remoteController.SessionId))
                {
                    var couldAcquireSemaphore = await singleExecution.CanExecute();
                    // Unlike the transition path, nothing is aborted when the semaphore is busy;
                    // the view is opened anyway.
                    if (!couldAcquireSemaphore)
                    {
                        Logger.Warn("Could not obtain semaphore. We will open the view anyway.");
                    }
                    await _hubContext.OpenView(connectionIdsForNotification, windowId);
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Exception while trying to open new view.", ex);
                // With any other strategy the error is only logged. The exception is not rethrown
                // in either case.
                if (RamphastosConfig.FatalErrorStrategy == FatalErrorStrategy.ShowFatalErrorPage)
                {
                    string content = "Opening new view with windowId ='" + windowId + "'";
                    var errorContainer = new FatalErrorRootViewModel(ex, content);
                    await _hubContext.UpdateErrorViewModelOnCaller(errorContainer, connectionIdsForNotification);
                }
            }
        }

        /// <summary>
        /// Must receive the exact delegate returned by RegisterForApplicationModelTransition. Each
        /// registration creates a new closure, and removing any other delegate leaves the
        /// subscription in place.
        /// </summary>
        public void UnregisterForApplicationModelTransition(ISessionContainer sessionContainer,
            ApplicationModelTransitionRequestHandler transitionRequestHandler)
        {
            sessionContainer.ApplicationModel.ApplicationModelTransitionRequested -= transitionRequestHandler;
        }

        /// <summary>
        /// Takes the delegate returned by RegisterForAuthentication. Removing a different instance
        /// changes nothing.
        /// </summary>
        public void UnregisterForAuthentication(ISessionContainer sessionContainer,
            AuthenticationRequestHandler authenticationHandler)
        {
            sessionContainer.ApplicationModel.AuthenticationRequested -= authenticationHandler;
        }

        /// <summary>
        /// Takes the delegate returned by RegisterForOpenViewRequested and detaches it from the
        /// container itself, not from its application model.
        /// </summary>
        public void UnregisterForOpenViewRequested(ISessionContainer sessionContainer,
            OpenViewRequestedEventHandler openViewRequestedEventHandler)
        {
            sessionContainer.OpenViewRequested -= openViewRequestedEventHandler;
        }
    }
}
