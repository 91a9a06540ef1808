/*
 * Runs a SignalR hub that lets browser clients drive window models living on the server: clients
 * start applications, send DOM diffs, commands, focus changes, routing updates and chunked HTML
 * snapshots, and the hub forwards each to the IRemoteController for the given window. Window-level
 * calls mostly pass through the per-hub Operator, which hands out a disposable
 * OperationEncapsulation that may throttle or skip the work before it reaches a session. Session
 * work is done inside a RamphastosSessionAccess, which must be checked with
 * CheckConnectionStatusAndStopIfRequired before use. SessionInvalidException is handed to
 * HandleInvalidSession, and other failures can be shown on the caller as an error overlay. Static
 * state is shared by all hub instances: the server identifier, the session generator and the
 * single live-edit subscription that forwards resource changes to every client.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Security.Claims;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http.Connections;
using Microsoft.AspNetCore.Http.Connections.Features;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.AspNetCore.SignalR;
using Newtonsoft.Json.Linq;
using ObriLin.Core;
using ObriLin.Core.Commands;
using ObriLin.Core.Configuration;
using ObriLin.Core.CustomStyling;
using ObriLin.Core.Error;
using ObriLin.Core.HotReloading;
using ObriLin.Core.Logging;
using ObriLin.Web.Exceptions;
using ObriLin.Web.Extensions;
using ObriLin.Web.Globalization;
using ObriLin.Web.Helpers;
using ObriLin.Web.Session;
using ObriLin.Web.SessionExecution;
using ObriLin.Web.Throttling;

namespace ObriLin.Web
{
    /// <summary>
    /// A SignalR-hub that can execute method-invocations in a remote .NET application
    /// </summary>
    [Authorize(Policy = "ObriLinHubAuthorizationPolicy")]
    public class RamphastosHub : Hub, ISessionExecutionContext
    {
        /// <summary>
        /// One logger shared by all hub instances; debug output is guarded by IsDebugEnabled so
        /// strings are only built when debug logging is on.
        /// </summary>
        private static readonly IRamphastosLogger Logger = RamphastosLogging.GetLogger(typeof(RamphastosHub));

        // ReSharper disable once InconsistentNaming
        internal static readonly SessionGenerator SessionGenerator = new SessionGenerator();

        /// <summary>
        /// Built in the internal constructor with this hub as its context; every throttled
        /// operation asks it for an OperationEncapsulation keyed by operation kind and window id.
        /// </summary>
        private readonly Operator stabilityOperator;
        /// <summary>
        /// Resolves the session claim of the current connection; the internal constructor sets a
        /// default that the public constructor then replaces with the injected helper.
        /// </summary>
        private readonly ISessionClaimHelper sessionClaimHelper;
        private readonly RamphastosEventRegistrationHandler ramphastosEventRegistrationHandler;
        /// <summary>
        /// Used instead of Clients when the message targets explicit connection ids or the error
        /// overlay, since it can address connections other than the caller.
        /// </summary>
        private readonly IHubContext<RamphastosHub> hubContext;
        /// <summary>
        /// Static, so the flag and the subscriber are shared by every hub instance in the process;
        /// only one instance at a time holds the live-edit event subscription.
        /// </summary>
        private static bool liveEditInitialized;
        private static RamphastosHub liveEditSubscriber;
        /// <summary>
        /// Set once per process by the static constructor; every hub instance reports the same
        /// value through both ServerIdentifier properties.
        /// </summary>
        private static readonly Guid ServerIdentifierOid;

        static RamphastosHub()
        {
            ServerIdentifierOid = Guid.NewGuid();
        }

        /// <summary>
        /// Explicit implementation, so the value is only reachable through ISessionExecutionContext
        /// or the public static ServerIdentifier.
        /// </summary>
        Guid ISessionExecutionContext.ServerIdentifier => ServerIdentifierOid;

        Operator ISessionExecutionContext.StabilityOperator => stabilityOperator;

        /// <summary>
        /// Ramphastos internal event registration handler... Used for testing etc.
        /// </summary>
        public RamphastosEventRegistrationHandler EventRegistrationHandler => ramphastosEventRegistrationHandler;

        /// <summary>
        /// Chains to the internal constructor first, so the live-edit setup, the Operator and the
        /// default claim helper exist before the injected dependencies overwrite sessionClaimHelper
        /// and set the other fields.
        /// </summary>
        public RamphastosHub(ISessionClaimHelper sessionClaimHelper, RamphastosEventRegistrationHandler ramphastosEventRegistrationHandler, IHubContext<RamphastosHub> hubContext) : this()
        {
            this.sessionClaimHelper = sessionClaimHelper;
            this.ramphastosEventRegistrationHandler = ramphastosEventRegistrationHandler;
            this.hubContext = hubContext;
        }

        /// <summary>
        /// Used alone it leaves hubContext and ramphastosEventRegistrationHandler unset, and
        /// sessionClaimHelper is a SessionClaimHelper built with null.
        /// </summary>
        internal RamphastosHub()
        {

            // Only the first hub constructed while live editing is enabled subscribes; later
            // instances see liveEditInitialized set and skip this, which keeps the events from
            // getting one handler per hub.
            if (!liveEditInitialized
                && LiveEditTool.LiveEditEnabled)
            {
                InitLiveEditMode();
            }

            // Passing this lets the Operator reach the hub as its ISessionExecutionContext, for
            // example through the StabilityOperator and ServerIdentifier members.
            stabilityOperator = new Operator(this);
            sessionClaimHelper = new SessionClaimHelper(null);
        }

        /// <summary>
        /// Marks live edit as initialized and records this instance as the subscriber before
        /// attaching the same handler to both resource-change events, so Dispose can later find and
        /// detach exactly this instance's handlers.
        /// </summary>
        private void InitLiveEditMode()
        {
            liveEditInitialized = true;
            liveEditSubscriber = this;
            LiveEditTool.ResourceChanged += NotifyAllClientsAboutResourceChange;
            ResourceHotReloadingTool.ResourceChanged += NotifyAllClientsAboutResourceChange;
        }

        /// <summary>
        /// Only the instance that holds the subscription detaches it, and only while live edit is
        /// still enabled; resetting liveEditInitialized lets the next constructed hub subscribe
        /// again.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing
                && liveEditSubscriber == this
                && LiveEditTool.LiveEditEnabled)
            {
                // Clearing the flag before detaching means a hub built after this one runs
                // InitLiveEditMode afresh instead of leaving the events without a handler.
                liveEditInitialized = false;
                liveEditSubscriber = null;
                LiveEditTool.ResourceChanged -= NotifyAllClientsAboutResourceChange;
                ResourceHotReloadingTool.ResourceChanged -= NotifyAllClientsAboutResourceChange;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Called from the live-edit and hot-reload events; it broadcasts the changed file list to
        /// every connected client as "resourceChanged" through the Clients of the hub that
        /// subscribed.
        /// </summary>
        private void NotifyAllClientsAboutResourceChange(IList<string> files)
        {
            Logger.Debug("Notifying all clients about resource change");
            // The handler returns void, so the send is started here and its task is not awaited.
            Clients.All.SendAsync("resourceChanged", files);
        }

        /// <summary>
        /// Start application
        /// </summary>
        public async Task StartApplication(string windowId, string route, JObject parameters)
        {
            // When debug logging is on, the caller also gets a "Log" message with its connection
            // id before the start runs.
            if (Logger.IsDebugEnabled())
            {
                Logger.Debug($"StartApplication called in Hub for connection: {Context.ConnectionId}");
                await Clients.Caller.SendAsync("Log", "Starting with connection: " + Context.ConnectionId);
            }
            // The start itself is done by the DoStartApplication extension on this hub, with the
            // window id, route and parameters passed through unchanged.
            await this.DoStartApplication(windowId: windowId, route: route, parameters: parameters);
        }

        void ISessionExecutionContext.EnsureCulture(IRemoteController controller)
        {
            // The client's Accept-Language values from the HTTP request are handed to
            // CultureService together with the controller.
            CultureService.EnsureCulture(controller, GetAcceptedLanguagesFromRequest());
        }

        private List<string> GetAcceptedLanguagesFromRequest()
        {
            // Yields whatever LocaleRetriever returns for a null request when the connection has
            // no HTTP context.
            return LocaleRetriever.GetAcceptedLanguages(Context.GetHttpContext()?.Request);
        }

        /// <summary>
        /// Gets the session identifier
        /// </summary>
        /// <param name="sessionId">If not null, then this sessionId will be returned</param>
        /// <returns>The session id</returns>
        public string GetSessionId(string sessionId = null)
        {
            // Public wrapper so callers outside the interface can resolve the session id with the
            // same rule.
            return ((ISessionExecutionContext)this).GetSessionId(sessionId);
        }

        string ISessionExecutionContext.GetSessionId(string sessionId)
        {
            // An explicit id always wins; only a null id falls back to the session claim of the
            // current connection.
            if (sessionId != null)
            {
                return sessionId;
            }

            // The claim is looked up through sessionClaimHelper, and its Value becomes the session
            // id.
            Claim claim = sessionClaimHelper.GetSessionClaim(null);

            return claim.Value;
        }

        /// <summary>
        /// Gets the session connection lock
        /// </summary>
        /// <returns></returns>
        public IRamphastosSessionLockObject GetSessionLock(string sessionId = null, bool reportUsageOfSessionConnectionManagerAsLockObj = true)
        {
            // A null id is resolved from the connection's session claim, so callers on the hub can
            // omit it.
            if (sessionId is null)
            {
                sessionId = ((ISessionExecutionContext)this).GetSessionId(null);
            }

            // The lock object comes from the shared SessionConnectionManager, so every hub
            // instance asking for the same session id goes through the same manager.
            IRamphastosSessionLockObject result = SessionCache.SessionConnectionManager.GetLockObject(sessionId, reportUsageOfSessionConnectionManagerAsLockObj);
            return result;
        }

        /// <summary>
        /// Ramphastos server instance identifier
        /// </summary>
        public static Guid ServerIdentifier => ServerIdentifierOid;

        /// <summary>
        /// SignalR hub ..
        /// </summary>
        public IHubContext<RamphastosHub> HubContext => hubContext;

        string ISessionExecutionContext.GetConnectionId()
        {
            // Identifies the caller's connection; each invocation's Context belongs to the
            // connection that sent it.
            return Context.ConnectionId;
        }

        /// <summary>
        /// Updates the routing URL from the client
        /// </summary>
        public async Task UpdateRoutingUrlFromClient(string windowId, string routingUrl)
        {
            // Runs under the stability operator, so the routing update may be throttled or skipped
            // before the controller is reached.
            await RunAsyncOperation(windowId, async () =>
            {
                // A null session id makes the session access resolve the session of the current
                // connection; the message is what gets logged if the call fails outside the
                // controller action.
                await CallRemoteControllerMethod((remoteController) =>
                {
                    remoteController.SetRoutingUrlFromClient(routingUrl);
                }, windowId, null, $"Cannot update routing URL to '{routingUrl}'");
            });
        }

        /// <summary>
        /// Request resync of routing path
        /// </summary>
        public async Task RequestResync(string windowId, string ramphastosPath)
        {
            // Same path as UpdateRoutingUrlFromClient, but asks the window's controller to resync
            // to the given path.
            await RunAsyncOperation(windowId, async () =>
            {
                await CallRemoteControllerMethod((remoteController) =>
                {
                    remoteController.RequestResync(ramphastosPath);
                }, windowId, null, $"Cannot resync to ramphastos path'{ramphastosPath}'");
            });
        }

        /// <summary>
        /// Executes an asynchronous operation. Encapsulated in operator (for throttling)
        /// </summary>
        /// <param name="windowId">The window id</param>
        /// <param name="asyncOperation">The operation</param>
        private async Task RunAsyncOperation(string windowId, Func<Task> asyncOperation)
        {
            // The encapsulation is taken before the background task starts, because its
            // CancellationToken is needed as the argument to Task.Run.
            OperationEncapsulation encapsulation = stabilityOperator.GetEncapsulation(OperationEnum.ReturnHtmlDomSnapShot, windowId);

            // If that token is already cancelled, Task.Run never starts the delegate and the
            // returned task ends as cancelled.
            await Task.Run(async () =>
            {
                using (encapsulation)
                {
                    // A false result means the operator decided the operation should not run; the
                    // encapsulation is still disposed by the using block.
                    bool proceed = await encapsulation.ThrottleIfRequiredAsync().ConfigureAwait(false);
                    if (!proceed)
                    {
                        return;
                    }

                    // Awaited inside the using block, so the encapsulation stays alive until the
                    // whole operation has finished.
                    await asyncOperation();
                }
            }, encapsulation.CancellationToken);
        }

        /// <summary>
        /// Execute invocation of a method in a remote controller ..
        /// </summary>
        /// <param name="action">The action ... </param>
        /// <param name="windowId">The window id</param>
        /// <param name="sessionId">The session id. Optional</param>
        /// <param name="exceptionMessage">Exception message when exceptions occurs</param>
        /// <param name="callerName">Caller name</param>
        private async Task CallRemoteControllerMethod(Action<IRemoteController> action, string windowId, string sessionId = null, string exceptionMessage = null, [CallerMemberName] string callerName = "")
        {
            // Three failure layers: an unusable session access returns early, an exception from
            // the action is only logged, SessionInvalidException goes to HandleInvalidSession, and
            // anything else is logged with exceptionMessage and may be shown as an error overlay.
            try
            {
                if (Logger.IsDebugEnabled())
                {
                    Logger.Debug(callerName);
                }

                // The access is disposed when the block ends, including on an early return or an
                // exception.
                using (RamphastosSessionAccess access = this.GetSessionAccess(sessionId, nameof(CallRemoteControllerMethod)))
                {
                    // A null access makes the check return false, and it may also tell the caller
                    // to stop its connection.
                    if (!await ((ISessionExecutionContext)this).CheckConnectionStatusAndStopIfRequired(access))
                    {
                        if (Logger.IsDebugEnabled())
                        {
                            Logger.Debug("Cannot execute command for session " + sessionId + ". Access not valid.");
                        }
                        return;
                    }

                    try
                    {
                        // Exceptions from looking up the window or running the action stay in the
                        // inner catch and are only logged, so they never reach the overlay path
                        // below.
                        IRemoteController remoteController = access.SessionContainer.GetRemoteController(windowId);

                        action(remoteController);
                    }
                    catch (Exception exception)
                    {
                        Logger.Error("Exception while trying to return HTML DOM snapshot.", exception);
                    }
                }
            }
            catch (SessionInvalidException sessionInvalidException)
            {
                // StartNew with an async lambda produces a nested task; awaiting the outer one
                // only waits until the handler's first await, and the rest of the handler
                // continues on its own.
                await Task.Factory.StartNew(async () =>
                {
                    await this.HandleInvalidSession(sessionInvalidException, sessionId);
                });
            }
            catch (Exception fatalException)
            {
                Logger.Error(exceptionMessage, fatalException);
                // The overlay is sent only under the ShowErrorOverlayInRamphastosBrowserWindows
                // strategy, and only to the caller's connection; the source text names the hub
                // method through callerName.
                if (RamphastosConfig.FatalErrorStrategy == FatalErrorStrategy.ShowErrorOverlayInRamphastosBrowserWindows)
                {

                    // Encode error view model and update UI with error
                    string source = "CallRemoteControllerMethod | " + callerName;
                    FatalErrorRootViewModel viewModel = new FatalErrorRootViewModel(fatalException, source);
                    await hubContext.UpdateErrorViewModelOnCaller(viewModel, [Context.ConnectionId]);
                }
            }
        }

        /// <summary>
        /// Update HasFocus of window-model
        /// </summary>
        public async Task UpdateHasFocus(string windowId, bool hasFocus)
        {
            Logger.Debug("UpdateHasFocus called in Hub");
            // The configuration switch turns focus updates off entirely, before any encapsulation
            // is taken.
            if (RamphastosWebConfig.DisableUpdateHasFocus)
            {
                return;
            }

            // Focus updates have their own operation kind, so their throttling is separate from
            // snapshot returns.
            OperationEncapsulation operatorEncapsulation = stabilityOperator.GetEncapsulation(OperationEnum.UpdateHasFocus, windowId);

            await Task.Run(async () =>
            {
                using (operatorEncapsulation)
                {
                    bool proceed = await operatorEncapsulation.ThrottleIfRequiredAsync().ConfigureAwait(false);
                    if (!proceed)
                    {
                        return;
                    }

                    // DoUpdateHasFocus is internal and takes an optional session id, so it can
                    // also be called without the throttling wrapper.
                    await DoUpdateHasFocus(windowId, hasFocus);
                }
            }, operatorEncapsulation.CancellationToken);
        }

        internal async Task DoUpdateHasFocus(string windowId, bool hasFocus, string sessionId = null)
        {
            try
            {
                // With this option on, the session id is resolved early and a session that no
                // longer exists ends the call quietly, without any access attempt or error
                // overlay.
                if (RamphastosWebConfig.CheckSessionExistsBeforeUpdateHasFocus)
                {
                    sessionId = GetSessionId(sessionId);
                    if (!SessionCache.Instance.SessionExists(sessionId))
                    {
                        // Session is gone, so we do not need to update HasFocus ...
                        return;
                    }
                }

                // When the early check is off, sessionId may still be null here and the access
                // resolves the session itself.
                using (RamphastosSessionAccess access = this.GetSessionAccess(sessionId, nameof(DoUpdateHasFocus)))
                {
                    if (!await ((ISessionExecutionContext)this).CheckConnectionStatusAndStopIfRequired(access))
                    {
                        if (Logger.IsDebugEnabled())
                        {
                            Logger.Debug("Cannot update focus for session " + sessionId + ". Access not valid.");
                        }
                        return;
                    }

                    try
                    {
                        if (Logger.IsDebugEnabled())
                        {
                            // GetSessionId returns the given id, or the claim value when it is
                            // null, so the log always shows a concrete session id.
                            Logger.Debug($"Updating HasFocus for session-id='{((ISessionExecutionContext)this).GetSessionId(sessionId)}' window-id='{windowId}'");
                        }

                        IRemoteController remoteController = access.SessionContainer.GetRemoteController(windowId);

                        // Controller failures here are logged with session and window id and do
                        // not stop the connection.
                        remoteController.SetHasFocus(hasFocus);
                    }
                    catch (Exception exception)
                    {
                        Logger.Error($"Exception while trying to set HasFocus for session-id='{((ISessionExecutionContext)this).GetSessionId(sessionId)}' window-id='{windowId}'", exception);
                    }
                }
            }
            catch (SessionInvalidException sessionInvalidException)
            {
                await Task.Factory.StartNew(async () =>
                {
                    await this.HandleInvalidSession(sessionInvalidException, sessionId);
                });
            }
            catch (Exception fatalException)
            {
                Logger.Error("Fatal error while trying to set HasFocus on window-model.", fatalException);
                if (RamphastosConfig.FatalErrorStrategy == FatalErrorStrategy.ShowErrorOverlayInRamphastosBrowserWindows)
                {
                    // Encode error view model and update UI with error
                    FatalErrorRootViewModel viewModel = new FatalErrorRootViewModel(fatalException, "Attempted to change HasFocus of underlying window-model.");
                    await hubContext.UpdateErrorViewModelOnCaller(viewModel, [Context.ConnectionId]);
                }
            }
        }

        /// <summary>
        /// Returns true only for a non-null access; a null access always yields false, and the two
        /// branches differ only in whether the caller is told to stop.
        /// </summary>
        async Task<bool> ISessionExecutionContext.CheckConnectionStatusAndStopIfRequired(RamphastosSessionAccess access)
        {
            if (access == null)
            {
                string sessionId = ((ISessionExecutionContext)this).GetSessionId(null);

                // A session waiting for reconnect keeps its connection, so a briefly broken client
                // can come back instead of being stopped.
                if (SessionCache.SessionConnectionManager.GetSessionStatus(sessionId) != ConnectionStatus.PendingReconnect)
                {
                    // Sends "StopConnection" with the reason "No session." to the caller only;
                    // other connections of the session are not touched.
                    await Clients.Caller.SendAsync("StopConnection", "No session.");

                    if (Logger.IsDebugEnabled())
                    {
                        Logger.Debug("Stopping connection for session=" + sessionId + " as we don't have a pending reconnect.");
                    }

                    return false;
                }

                if (Logger.IsDebugEnabled())
                {
                    Logger.Debug("¨Not stopping connection as reconnect is pending.");
                }
                // False is still returned, so the operation is skipped even though the connection
                // stays open.
                return false;
            }

            return true;
        }

        /// <summary>
        /// Called when i PING'ing the SignalR server
        /// </summary>
        public async Task KeepAlive()
        {
            try
            {
                // The normal path is the DoKeepAlive extension for this connection; only
                // ConnectionWithoutSessionException triggers the recovery below.
                await this.DoKeepAlive(Context.ConnectionId);
            }
            catch (ConnectionWithoutSessionException)
            {
                Logger.Info($"Connection without session. Attempting recovery for connection '{Context.ConnectionId}'");
                try
                {
                    // Recovery uses the session claim of the connection to find a session still
                    // held in SessionCache.
                    string sessionId = GetSessionId();
                    if (SessionCache.Instance.SessionExists(sessionId))
                    {
                        using (RamphastosSessionAccess access = this.GetSessionAccess(sessionId, nameof(KeepAlive)))
                        {
                            ISessionContainer sessionContainer = access.SessionContainer;

                            // The connection is tied to the default window of the session,
                            // whatever window it served before.
                            IRemoteController controller = sessionContainer.GetDefaultWindowController();
                            // Registering the connection id first means later calls from this
                            // connection can find the session and window again.
                            SessionCache.SessionConnectionManager.AddConnectionIdToSession(sessionId, controller.WindowId, Context.ConnectionId);

                            // Running the default window model on this connection with a new
                            // ClientConnectionConfig sends it to the client again.
                            await hubContext.CallRun(controller.WindowModel, new ClientConnectionConfig(), [Context.ConnectionId]);
                        }
                    }
                    else
                    {
                        Logger.Error("Connection could not be associated with an existing session.");

                        // With no matching session the connection is stopped, giving a log reason
                        // and a message for the user.
                        await hubContext.StopConnections([Context.ConnectionId], "Connection could not be associated with an existing session.", "Lost connection to server");
                    }
                }
                catch (Exception e)
                {
                    // Any failure while recovering, including a failed session access, also ends
                    // in stopping this connection.
                    Logger.Error("Connection could not be associated with an existing session. Recovery failed.", e);
                    await hubContext.StopConnections([Context.ConnectionId], "Connection could not be associated with an existing session. Recovery failed.", "Lost connection to server");
                }
            }

        }

        /// <summary>
        /// Opens a window
        /// </summary>
        /// <param name="connectionIds">Connection identifiers, that should open</param>
        /// <param name="windowId">The window id to open</param>
        public async Task OpenView(IList<string> connectionIds, string windowId)
        {
            // Each connection gets its own "OpenView" message, sent one after another; an empty
            // list sends nothing.
            foreach (string connectionId in connectionIds)
            {
                if (Logger.IsDebugEnabled())
                {
                    Logger.Debug($"opening view for '{connectionId}', windowId: {windowId}");
                }
                // Sent through hubContext so the target can be any connection, not just the
                // caller.
                await hubContext.Clients.Client(connectionId).SendAsync("OpenView", windowId);
            }
        }

        async Task ISessionExecutionContext.StopCallerConnection(string reason, string userMessage)
        {
            if (Logger.IsDebugEnabled())
            {
                Logger.Debug($"Stopping called connection, reason: '{reason}'");
            }

            // Unlike the check above, this passes a message for the user along with the reason.
            await Clients.Caller.SendAsync("StopConnection", reason, userMessage);
        }

        /// <summary>
        /// Clients notifies Ramphastos about an diff/delta for the client side dom, so it should be applied to the server side DOM
        /// </summary>
        /// <param name="windowId"></param>
        /// <param name="ramphastosPath"></param>
        /// <param name="diff"></param>
        /// <param name="messageNumber"></param>
        public void ApplyClientDiff(string windowId, string ramphastosPath, string diff, int messageNumber)
        {
            Logger.Debug("ApplyClientDiff called in Hub");
            // Logged unconditionally at debug level; the diff is applied by the shared extension
            // with this hub as session context.
            SessionExecutionContextExtensions.ApplyClientDiff(this, windowId, ramphastosPath, diff, messageNumber);
        }

        /// <summary>
        /// Clients notifies Ramphastos about a partial diff/delta for the client side dom, so it should be applied to the server side DOM
        /// </summary>
        /// <param name="windowId"></param>
        /// <param name="ramphastosPath"></param>
        /// <param name="diff"></param>
        /// <param name="messageNumber"></param>
        public void ApplyPartialClientDiff(string windowId, string ramphastosPath, string diff, int messageNumber, int index, int count)
        {
            Logger.Debug("ApplyPartialClientDiff called in Hub");
            // Index and count are passed on unchanged, so the extension can put the parts of one
            // diff back together.
            SessionExecutionContextExtensions.ApplyPartialClientDiff(this, windowId, ramphastosPath, diff, messageNumber, index, count);
        }

        /// <summary>
        /// Command execution request from client
        /// </summary>
        public async Task ExecuteCommand(string windowId, string commandId, object parameters, int messageNumber)
        {
            if (Logger.IsDebugEnabled())
            {
                Logger.Debug("ExecuteCommand called in Hub on connection '" + Context.ConnectionId + "': " + commandId);
            }
            // The client's message number goes to the extension with the command id and raw
            // parameters.
            await SessionExecutionContextExtensions.ExecuteCommand(this, windowId, commandId, parameters, messageNumber);
        }

        /// <summary>
        /// Command execution V2 request from client
        /// </summary>
        public async Task<object> ExecuteCommandV2(string windowId, RamphastosCommandV2ExecuteModel commandV2ExecuteModel, int messageNumber)
        {
            if (Logger.IsDebugEnabled())
            {
                Logger.Debug("ExecuteCommandV2 called in Hub on connection '" + Context.ConnectionId + "': " + commandV2ExecuteModel.MethodName);
            }
            // The value returned here becomes the result of the client's hub invocation.
            var result = await SessionExecutionContextExtensions.ExecuteCommandV2(this, windowId, commandV2ExecuteModel, messageNumber);
            return result;
        }

        /// <summary>
        /// Resolve Command V2
        /// </summary>
        /// <param name="message"></param>
        /// <param name="value"></param>
        public async Task ResolveCommandV2OnCaller(int message, object value)
        {
            // The message number lets the client match the value to its pending V2 command.
            await Clients.Caller.SendAsync("ResolveCommandV2", message, value);
        }

        /// <summary>
        /// Reject Command V2
        /// </summary>
        /// <param name="message"></param>
        public async Task RejectCommandV2OnCaller(int message)
        {
            // Sends only the message number; the client marks that pending V2 command as failed.
            await Clients.Caller.SendAsync("RejectCommandV2", message);
        }

        /// <summary>
        /// Aborts SignalR connection
        /// </summary>
        /// <returns></returns>
        public async Task AbortServerConnection()
        {
            // Aborting closes the caller's connection, and OnDisconnectedAsync then removes it
            // from the session.
            Context.Abort();
            await Task.Delay(0); // Just to prevent defining a synchronous method
        }

        /// <summary>
        /// Gets the current principal, if any
        /// </summary>
        /// <returns>The principal</returns>
        public IPrincipal GetCurrentPrincipal()
        {
            // Reads the principal stored under the "User" key of the HTTP context items; yields
            // null when there is no HTTP context or the stored value is not an IPrincipal.
            return Context.GetHttpContext()?.Items["User"] as IPrincipal;
        }

        /// <summary>
        /// Return HTML DOM snapshot
        /// </summary>
        /// <param name="windowId">The window id to fetch</param>
        /// <param name="id">Snapshot id</param>
        /// <param name="indexOfChunk">The index of the chunk</param>
        /// <param name="numberOfChunks">Number of chunks</param>
        /// <param name="htmlChunk">The html chunk</param>
        public async Task ReturnHtmlDomSnapShot(string windowId, string id, int indexOfChunk, int numberOfChunks, string htmlChunk)
        {
            // The client sends the snapshot in numbered chunks, and every chunk is throttled on
            // its own under the ReturnHtmlDomSnapShot kind for that window.
            OperationEncapsulation encapsulation = stabilityOperator.GetEncapsulation(OperationEnum.ReturnHtmlDomSnapShot, windowId);

            await Task.Run(async () =>
            {
                using (encapsulation) // To make sure, that the semaphore is always released
                {
                    bool proceed = await encapsulation.ThrottleIfRequiredAsync().ConfigureAwait(false);
                    if (!proceed)
                    {
                        return;
                    }

                    // Passes the chunk index and count on, so the controller can tell which part
                    // of snapshot id this is.
                    await DoReturnHtmlDomSnapShot(windowId, id, indexOfChunk, numberOfChunks, htmlChunk);
                }
            }, encapsulation.CancellationToken);
        }

        /// <summary>
        /// Follows the same access check and error layers as CallRemoteControllerMethod, with its
        /// own log texts and an overlay source that names the snapshot id.
        /// </summary>
        internal async Task DoReturnHtmlDomSnapShot(string windowId, string id, int chunk, int numChunks, string html, string sessionId = null)
        {
            try
            {
                if (Logger.IsDebugEnabled())
                {
                    Logger.Debug("Returning HTML DOM snapshot");
                }

                using (RamphastosSessionAccess access = this.GetSessionAccess(sessionId, nameof(DoReturnHtmlDomSnapShot)))
                {
                    if (!await ((ISessionExecutionContext)this).CheckConnectionStatusAndStopIfRequired(access))
                    {
                        if (Logger.IsDebugEnabled())
                        {
                            Logger.Debug("Cannot execute command for session " + sessionId + ". Access not valid.");
                        }
                        return;
                    }

                    try
                    {
                        IRemoteController remoteController = access.SessionContainer.GetRemoteController(windowId);

                        // new Guid throws a FormatException for an id not in a Guid format; the
                        // inner catch only logs it.
                        remoteController.ReturnHtmlDomSnapShot(new Guid(id), chunk, numChunks, html);
                    }
                    catch (Exception exception)
                    {
                        Logger.Error("Exception while trying to return HTML DOM snapshot.", exception);
                    }
                }
            }
            catch (SessionInvalidException sessionInvalidException)
            {
                await Task.Factory.StartNew(async () =>
                {
                    await this.HandleInvalidSession(sessionInvalidException, sessionId);
                });
            }
            catch (Exception fatalException)
            {
                Logger.Error("Fatal error while return HTML DOM snapshot.", fatalException);
                if (RamphastosConfig.FatalErrorStrategy == FatalErrorStrategy.ShowErrorOverlayInRamphastosBrowserWindows)
                {

                    // Encode error view model and update UI with error
                    string source = $"Returning HTML for request with id='{id}'";
                    FatalErrorRootViewModel viewModel = new FatalErrorRootViewModel(fatalException, source);
                    await hubContext.UpdateErrorViewModelOnCaller(viewModel, [Context.ConnectionId]);
                }
            }
        }

        /// <summary>
        /// Executed when a connection is established ... Registers the connection
        /// </summary>
        /// <returns></returns>
        public override Task OnConnectedAsync()
        {
            try
            {
                if (Logger.IsDebugEnabled())
                {
                    var transport = Context.Features.Get<IHttpTransportFeature>()?.TransportType;
                    if (transport != null)
                    {
                        // Maps the transport to its name for the log; any other value, including
                        // combined flags, is logged as "None".
                        string transportText = transport switch
                        {
                            HttpTransportType.ServerSentEvents => nameof(HttpTransportType.ServerSentEvents),
                            HttpTransportType.WebSockets => nameof(HttpTransportType.WebSockets),
                            HttpTransportType.LongPolling => nameof(HttpTransportType.LongPolling),
                            _ => nameof(HttpTransportType.None)
                        };
                        Logger.Debug($"Connection started with connectionId='{Context.ConnectionId}' and transport='{transportText}'");
                    }
                }

                // Registers the connection with the session; failures are only logged, so the base
                // handler and the connection go on.
                this.AddConnection(Context.ConnectionId);
            }
            catch (Exception exception)
            {
                Logger.Error("Exception while handling OnConnected", exception);
            }
            // The base call is made even after an error, so the SignalR connect handling always
            // completes.
            return base.OnConnectedAsync();
        }

        /// <summary>
        /// Executed when a connection is disconnected ... Removes the connection
        /// </summary>
        /// <returns></returns>
        public override Task OnDisconnectedAsync(Exception exception)
        {
            try
            {
                if (Logger.IsDebugEnabled())
                {
                    Logger.Debug($"Disconnect happened for connection with connectionId='{Context.ConnectionId}'.", exception: exception);
                }

                // Unregisters the connection; errors are swallowed here too, so the base
                // disconnect handler always runs.
                this.RemoveConnection(Context.ConnectionId);
            }
            catch (Exception ex)
            {
                Logger.Error("Exception while handling OnDisconnected", ex);
            }
            // The original disconnect exception, which may be null for a clean close, is passed on
            // to the base handler.
            return base.OnDisconnectedAsync(exception);
        }
    }
}
