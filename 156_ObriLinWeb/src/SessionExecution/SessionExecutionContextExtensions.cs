/*
 * Serves the server-side lifecycle of a client connection: starting or resuming an application
 * session, running commands through two protocols, applying client JSON diffs, handling
 * keep-alives and ending sessions. The hub-facing methods ExecuteCommand, ExecuteCommandV2,
 * ApplyClientDiff and ApplyPartialClientDiff do not touch the session themselves. They look up the
 * ConnectionMessageCache for the caller's connection id in a static dictionary and hand the
 * message, with its message number, to that cache. AddConnection must therefore run for a
 * connection before any of those calls, and RemoveConnection drops the entry again. The
 * Do-prefixed methods do the session work through GetSessionAccess. Failures are logged, most are
 * reported to HealthStatusReport, and they are shown as an error view model when
 * RamphastosConfig.FatalErrorStrategy is ShowErrorPopup.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Security;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ObriLin.Core;
using ObriLin.Core.Commands;
using ObriLin.Core.Configuration;
using ObriLin.Core.Error;
using ObriLin.Core.Exceptions;
using ObriLin.Core.Health;
using ObriLin.Core.JSON;
using ObriLin.Core.Logging;
using ObriLin.Core.Routing;
using ObriLin.Core.Sync;
using ObriLin.Core.Sync.JsonDiffPatch;
using ObriLin.Web.Authorization;
using ObriLin.Web.Exceptions;
using ObriLin.Web.Extensions;
using ObriLin.Web.Helpers;
using ObriLin.Web.Session;
using ObriLin.Web.Throttling;

namespace ObriLin.Web.SessionExecution
{
    /// <summary>
    /// Extension methods on ISessionExecutionContext. Every field here is static, so the caches and
    /// the resolved claim helper are shared by all connections in the process.
    /// </summary>
    internal static class SessionExecutionContextExtensions
    {
        /// <summary>
        /// This is used for unit-tests. The service collection will not be accessible in this case.
        /// </summary>
        internal static AsyncLocal<ISessionClaimHelper> IntermediateSessionClaimHelper = new AsyncLocal<ISessionClaimHelper>();

        /// <summary>
        /// Shared by all methods here. Debug messages are built only inside IsDebugEnabled checks,
        /// so their string formatting is skipped when debug logging is off.
        /// </summary>
        private static readonly IRamphastosLogger Logger = RamphastosLogging.GetLogger(
            typeof(SessionExecutionContextExtensions));

        /// <summary>
        /// Holds one ConnectionMessageCache per connection id. AddConnection fills it and
        /// RemoveConnection empties it. The command and diff entry points read it with the indexer,
        /// so a message on a connection id that was never added, or was already removed, throws
        /// KeyNotFoundException inside the worker task.
        /// </summary>
        private static ConcurrentDictionary<string, ConnectionMessageCache> connectionMessageCaches = new ConcurrentDictionary<string, ConnectionMessageCache>();

        /// <summary>
        /// A single parser instance that DoExecuteCommand passes to every version-1 command
        /// execution, whatever the thread or session.
        /// </summary>
        private static readonly JTokenParser HubParser = new JTokenParser();

        /// <summary>
        /// Cleans the start parameters and resolves the session claim. With no usable token it
        /// sends the caller an anonymous access token and stops there. Otherwise it picks the
        /// window id, registers the connection with the session, raises the intended operation and
        /// throttles through the stability operator. Then it continues in
        /// DoStartApplicationContinued on a separate task.
        /// </summary>
        internal static async Task DoStartApplication(this ISessionExecutionContext context, string windowId, string route, JObject parameters, string sessionId = null)
        {
            // This is computed before access_token and __windowId are removed below, so the
            // combination still contains them. For example, windowId "w1", route "/home" and
            // parameters null give "w1_/home_".
            string startupCombination = GetStartupParameterCombination(windowId, route, parameters);

            Claim sessionClaim = null;

            // Becomes true either when the claim carries the "NoAccessToken" value or when the
            // claim helper throws SecurityException. Both cases lead to the same anonymous start.
            bool authenticationRequired = false;
            try
            {
                // The access token is removed so that it is not passed on as an application
                // parameter when the session container is created further down.
                if (parameters != null && parameters.TryGetValue("access_token", out _))
                {
                    parameters.Property("access_token")?.Remove();
                }

                // This may throw SecurityException, which the catch below turns into an anonymous
                // start instead of an error.
                sessionClaim = SessionClaimHelperInstance.GetSessionClaim(sessionId);
                
                // The client may repeat the window id inside the parameters. The property is
                // always stripped, and a mismatch is only logged: the windowId argument is still
                // the one used.
                if (parameters != null && parameters.TryGetValue(
                    "__windowId",
                    out JToken windowIdTokenFromParameter))
                {
                    parameters.Property("__windowId")?.Remove();
                    if (windowIdTokenFromParameter.Value<string>() != windowId)
                    {
                        Logger.Error($"Inconsistency: Parameter {nameof(windowId)} with value '{windowId}' was different " +
                                     $"to parameter {"__windowId"} with value '{windowIdTokenFromParameter.Value<string>()}'");
                    }
                }

                sessionClaim = SessionClaimHelperInstance.GetSessionClaim(sessionId);

                // The claim helper returns a claim with the value "NoAccessToken" when no token
                // was presented. Here that is treated as a request for anonymous authentication,
                // not as a failure.
                if (sessionClaim.Value == "NoAccessToken")

                {
                    authenticationRequired = true;
                }
            }
            catch (SecurityException)
            {
                authenticationRequired = true;
            }

            // The access token is pushed only to the calling connection. The method returns
            // without creating any session, so no application is started on this call.
            if (authenticationRequired)
            {
                // anonymous start
                // Create an anonymous identity to pass it to the connected client.
                // If authentication is eventually done by an event later in the application,
                // Subsequent processes will consider the now provided claims.
                ClaimsIdentity anonymousIdentity = SessionGenerator.Instance.CreateAnonymousIdentity();
                string anonymousToken = JwtTokenManager.CreateSerializedToken(anonymousIdentity);

                if (Logger.IsDebugEnabled())
                {
                    Logger.Debug($"Triggering anonymous reconnect");
                }

                await context.HubContext.SetQueryStringAccessToken(anonymousToken, null, new List<string>
                {
                    context.GetConnectionId()
                });
                return;
            }

            // A session that does not exist yet always starts with the "default" window, whatever
            // the client sent. For example, a client asking for "w7" with no cached session gets
            // "default".
            bool sessionExists = SessionCache.Instance.SessionExists(sessionClaim.Value);
            if (!sessionExists)
            {
                windowId = "default";
            }
            else
            {
                // The client can send the literal text "null" as well as a real null. Both are
                // mapped to "default" for an existing session.
                if (windowId == null || windowId == "null")
                {
                    Logger.Warn("Window-id had an unexpected value: '" + windowId + "'. Will use default instead. This might indicate a bug in ObriLin.");
                    windowId = "default";
                }
            }

            // The lock object returned here feeds RaiseOperationIntended, the stability
            // encapsulation and later SingleExecutionPerSession in DoStartApplicationContinued.
            IRamphastosSessionLockObject sessionLockObject;
            try
            {
                // This registers the caller's connection id with the session and marks the session
                // Connected before any application code runs.
                sessionLockObject = context.EnsureConnectionCached(sessionClaim, windowId);
            }
            catch (CorruptedConnectionException e)
            {
                // This happens when the session still exists but the session-onbject is disposed already.
                await context.TerminateSession(sessionClaim.Value, "Corrupted connection", "Lost connection to the server");
                // The session is terminated before the anonymous token is sent, so the client's
                // next start does not find the disposed session again.
                Logger.Error("Corrupted connection", e);

                // anonymous start
                // Create an anonymous identity to pass it to the connected client.
                // If authentication is eventually done by an event later in the application,
                // Subsequent processes will consider the now provided claims.
                ClaimsIdentity anonymousIdentity = SessionGenerator.Instance.CreateAnonymousIdentity();
                string anonymousToken = JwtTokenManager.CreateSerializedToken(anonymousIdentity);

                await context.HubContext.SetQueryStringAccessToken(anonymousToken, null, new List<string>
                {
                    context.GetConnectionId()
                });
                return;
            }

            // Raised before the encapsulation is requested, using the same startupCombination
            // string as its key.
            sessionLockObject.RaiseOperationIntended(new OperationIntendedEventArgs(OperationEnum.StartApplication, startupCombination));

            // The encapsulation is created here but disposed inside the started task, once
            // throttling and the continued start are finished.
            OperationEncapsulation encapsulation = context.StabilityOperator.GetEncapsulation(OperationEnum.StartApplication, sessionLockObject, sessionClaim, startupCombination);

            // The start runs on a separate task under the encapsulation's cancellation token. If
            // that token is already cancelled, the delegate never runs.
            await Task.Factory.StartNew(
                async () =>
                {
                    using (encapsulation)
                    {
                        // Starting the application is generally uncritical. Because of that we do not need to obtain a semaphore here
                        bool canProceed = await encapsulation.ThrottleIfRequiredAsync().ConfigureAwait(false);
                        // A throttling refusal closes the caller's connection with a user-facing
                        // message, unlike the diff paths, which drop the message silently.
                        if (!canProceed)
                        {
                            await context.StopCallerConnection("starting application not permitted under current server condition", "Server is not currently available");
                            return;
                        }

                        await DoStartApplicationContinued(context, windowId, route, parameters, sessionClaim, sessionLockObject);
                    }
                }, encapsulation.CancellationToken);
        }

        /// <summary>
        /// Joins the three values with underscores. The JObject is turned into its JSON text, and a
        /// null JObject adds nothing. For example, "default", "/a" and {"x":1} give "default_/a_"
        /// followed by the indented JSON text.
        /// </summary>
        private static string GetStartupParameterCombination(string windowId, string route, JObject parameters)
        {
            return windowId + "_" + route + "_" + parameters;
        }

        /// <summary>
        /// Runs the start under SingleExecutionPerSession. It either resumes an existing session
        /// for the requested window or falls through to create a new session container, then sends
        /// run to the caller. Each outcome ends in a run call, an error view model or a log entry
        /// only.
        /// </summary>
        internal static async Task DoStartApplicationContinued(this ISessionExecutionContext context, string windowId, string route, JObject parameters, Claim sessionClaim, IRamphastosSessionLockObject sessionLockObject)
        {
            string connectionId = context.GetConnectionId();

            // The outer catch stops the session and reports any failure that escapes the inner
            // handlers, including failures of the semaphore itself.
            try
            {
                // Read once before the semaphore is taken. The resume-or-create decision below is
                // based on this value.
                bool sessionExists = SessionCache.Instance.SessionExists(sessionClaim.Value);

                using (SingleExecutionPerSession singleExecution = new SingleExecutionPerSession(sessionLockObject))
                {
                    // If the per-session semaphore is not granted, startup is abandoned after an
                    // error log, and nothing is sent to the client.
                    bool executionAllowed = await singleExecution.CanExecute().ConfigureAwait(false);
                    
                    if (!executionAllowed)
                    {
                        Logger.Error("Could not acquire semaphore. Stopping application startup for sessionId='" + sessionClaim.Value + "'");
                        return;
                    }

                    if (Logger.IsDebugEnabled())
                    {
                        Logger.Debug($"Starting application with sessionId='{sessionClaim.Value}', serverIdentifier='{windowId}', connectionId='{context.GetConnectionId()}', serverIdentifier='{context.ServerIdentifier}'");
                    }

                    if (sessionExists)
                    {
                        if (Logger.IsDebugEnabled())
                        {
                            Logger.Debug(string.Format("Found existing session sessionId='{0}'",
                                sessionClaim.Value));
                        }

                        try
                        {
                            using (RamphastosSessionAccess access = context.GetSessionAccess(sessionClaim.Value))
                            {
                                if (Logger.IsDebugEnabled())
                                {
                                    Logger.Debug(string.Format("Session with id '{0}' resumed.",
                                        sessionClaim.Value));
                                }

                                // A null access means GetSessionAccess swallowed a failure. The
                                // session is then stopped after the using block and a new one is
                                // created below.
                                if (access != null)
                                {
                                    ISessionContainer sessionContainer = access.SessionContainer;
                                    // An unknown window id on an existing session gets a new
                                    // window model of the same runtime type as the default window
                                    // model, registered under that id.
                                    if (!sessionContainer.ApplicationModel.HasWindowModel(windowId))
                                    {
                                        // We want to open a new window and access its controller from any other client session.
                                        // Go get the controller and try to open a window. This might throw an exception (OnAuthorize)
                                        RamphastosWindowModel windowModel = sessionContainer.ApplicationModel.DefaultWindowModel;
                                        sessionContainer.ApplicationModel.CreateNewWindowModel(windowModel, windowModel.GetType(), windowId);
                                    }

                                    IRemoteController remoteController = sessionContainer.GetRemoteController(windowId);
                                    context.EnsureCulture(remoteController);
                                    // An empty route leaves the window where it is. Only a
                                    // non-empty route triggers routing on resume.
                                    if (!string.IsNullOrEmpty(route))
                                    {
                                        // This is the case when the application was started (by the client) from cache.
                                        context.TriggerRouteIfApplicable(remoteController, ref route);
                                    }

                                    if (Logger.IsDebugEnabled())
                                    {
                                        Logger.Debug(string.Format("Session with id '{0}' resumed.",
                                            sessionClaim.Value));
                                    }

                                    // If the window has an application-model transition triggered, the container will not be able 
                                    // to provide a window-controller and window-model of the new app-model type. We need to re-trigger run and get the new controller/model.
                                    if (!sessionContainer.ApplicationModelTransitionTriggered)
                                    {
                                        if (Logger.IsDebugEnabled())
                                        {
                                            Logger.Debug("Calling run on clients for session: " + sessionClaim.Value);
                                        }

                                        await context.HubContext.CallRun(remoteController.WindowModel, new ClientConnectionConfig(), new List<string>
                                        {
                                            context.GetConnectionId()
                                        });
                                        return;
                                    }

                                    // Signal connection is alive
                                    if (connectionId != null)
                                    {
                                        SessionCache.SessionConnectionManager.AddConnectionIdToSession(sessionClaim.Value, windowId, connectionId, false);
                                    }

                                    // When the follow-up container already exists, run is sent
                                    // with the window model of the new application-model type
                                    // instead of the old one.
                                    if (sessionContainer.ContainerAfterAppModelTransition != null)
                                    {
                                        if (Logger.IsDebugEnabled())
                                        {
                                            Logger.Debug(
                                                string.Format("Session with id '{0}' ApplicationModelTransitionTriggered was true on session-container. Follow up session container available. Will trigger run.",
                                                    sessionClaim.Value));
                                        }

                                        IRemoteController remoteControllerFollowUpModel =
                                            sessionContainer.ContainerAfterAppModelTransition
                                                .GetRemoteController(windowId);
                                        await context.HubContext.CallRun(remoteControllerFollowUpModel.WindowModel,
                                            new ClientConnectionConfig(), new List<string>
                                            {
                                                context.GetConnectionId()
                                            });
                                        return;
                                    }

                                    // If this happens it should be after ObriLin switched the session container and this active session is disposed
                                    if (Logger.IsDebugEnabled())
                                    {
                                        Logger.Debug(
                                            string.Format("Session with id '{0}' ApplicationModelTransitionTriggered was true on session-container. But no follow up container available. No run is triggered.",
                                                sessionClaim.Value));
                                    }
                                    // With a transition pending and no follow-up container,
                                    // nothing is sent to the client.
                                    return;
                                }

                                if (Logger.IsWarnEnabled())
                                {
                                    Logger.Warn(
                                        string.Format(
                                            "Session with id '{0}' did exist but session access was null. A new Session will be started.",
                                            sessionClaim.Value));
                                }

                                // After the stop, control leaves this block and reaches the
                                // new-session creation below.
                                SessionCache.Instance.StopSession(sessionClaim.Value, true, true);
                            }
                        }
                        catch (SessionInvalidException exep)
                        {
                            // Handling the invalid session terminates it and stops its
                            // connections. Execution still continues into the new-session block
                            // that follows.
                            await context.HandleInvalidSession(exep, sessionClaim.Value);

                            if (Logger.IsDebugEnabled())
                            {
                                Logger.Debug($"Session was invalid where sessionId='{sessionClaim.Value}' and connectionId='{context.GetConnectionId()}' ServerIdentifier='{context.ServerIdentifier}'. After the exception was handled we attempt to start a new session.");
                            }
                        }
                    }

                    try
                    {
                        if (Logger.IsDebugEnabled())
                        {
                            Logger.Debug($"Attempting to create a new application-controller with sessionId='{sessionClaim.Value}' and connectionId='{context.GetConnectionId()}' ServerIdentifier='{context.ServerIdentifier}'");
                        }

                        // The parameters passed here no longer contain access_token or __windowId,
                        // because those were removed in DoStartApplication.
                        ISessionContainer sessionContainer = SessionContainer.CreateNewSessionContainer(route, parameters, sessionClaim.Value, context, context.GetCurrentPrincipal());

                        Logger.Debug($"Successfully created application-controller with sessionId='{sessionClaim.Value}' and connectionId='{context.GetConnectionId()}' ServerIdentifier='{context.ServerIdentifier}'");

                        IRemoteController remoteController = sessionContainer.GetDefaultWindowController();

                        context.EnsureCulture(remoteController);

                        RamphastosWindowModel windowModel = remoteController.WindowModel;
                        // Authentication resources are added before run is sent, so they are part
                        // of the model that the client receives.
                        windowModel.AddAuthenticationResources();

                        if (Logger.IsDebugEnabled())
                        {
                            Logger.Debug("Calling run on clients for session: " + sessionClaim.Value);
                        }

                        // If this call throws, the catch blocks below run and CacheSession is
                        // never reached, so the new container is not cached.
                        await context.HubContext.CallRun(windowModel, new ClientConnectionConfig(), new List<string>
                        {
                            context.GetConnectionId()
                        });

                        // We do the caching at the very end. As soon as we sent calling run, the client can basically start sending requests
                        SessionCache.Instance.CacheSession(sessionClaim.Value, sessionContainer);
                    }
                    catch (ApplicationModelInitializationException aex)
                    {
                        string msg =
                            "The application model could not be initialized.<br>Reason: Wrong set of parameters? We are not sure what exactly went wrong." +
                            "<br>";
                        Logger.Error(msg, aex);
                        if (RamphastosConfig.FatalErrorStrategy == FatalErrorStrategy.ShowErrorPopup)
                        {
                            RamphastosViewModel errorRootViewModel = new FatalErrorRootViewModel(aex, "application-model initialization", null);
                            await context.HubContext.UpdateErrorViewModelOnCaller(errorRootViewModel, new List<string>
                            {
                                context.GetConnectionId()
                            });
                        }
                    }
                    catch (Exception ex)
                    {
                        HealthStatusReport.ReportException(ex);
                        string msg = "Unknown error";
                        Logger.Error(msg, ex);
                        if (RamphastosConfig.FatalErrorStrategy == FatalErrorStrategy.ShowErrorPopup)
                        {
                            RamphastosViewModel errorRootViewModel = new FatalErrorRootViewModel(ex, "application-model initialization", null);
                            await context.HubContext.UpdateErrorViewModelOnCaller(errorRootViewModel, new List<string>
                            {
                                context.GetConnectionId()
                            });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure outside the inner handlers stops the session, when a claim is
                // present, so the next start attempt does not resume a broken session.
                HealthStatusReport.ReportException(ex);
                string msg = "Fatal error while trying to start application.";
                if (sessionClaim != null)
                {
                    SessionCache.Instance.StopSession(sessionClaim.Value, true, true);
                    msg += " We will now try to delete the session with id='" + sessionClaim.Value + "'";
                }

                Logger.Error(msg, ex);

                if (RamphastosConfig.FatalErrorStrategy == FatalErrorStrategy.ShowErrorPopup)
                {
                    RamphastosViewModel errorRootViewModel = new FatalErrorRootViewModel(ex, "application-model initialization", null);
                    await context.HubContext.UpdateErrorViewModelOnCaller(errorRootViewModel, new List<string>
                    {
                        context.GetConnectionId()
                    });
                }
            }
        }

        /// <summary>
        /// Logs the session id of the controller, then routes that controller's window model
        /// through the overload below.
        /// </summary>
        internal static void TriggerRouteIfApplicable(this ISessionExecutionContext context, IRemoteController remoteController, ref string route)
        {
            if (Logger.IsDebugEnabled())
            {
                Logger.Debug(
                    string.Format("Triggering route '{0}' for session sessionId='{1}'",
                        route, 
                        remoteController.SessionId));
            }

            context.TriggerRouteIfApplicable(remoteController.WindowModel, ref route);
        }

        /// <summary>
        /// Has an effect only when HTML5 mode is enabled. An empty route or "/" falls back to the
        /// window model's DefaultRoute, and a null DefaultRoute means no navigation. For example,
        /// with route "/" and DefaultRoute "/start", the window is routed to "/start".
        /// </summary>
        internal static void TriggerRouteIfApplicable(this ISessionExecutionContext context, RamphastosWindowModel windowModel, ref string route)
        {
            // Dealing with HTML5-Mode:
            // If a start-route was given we navigate the window-model to it, otherwise to its default route.
            if (RamphastosConfig.EnableHtml5Mode)
            {
                if (!(string.IsNullOrEmpty(route) || route == "/"))
                {
                    RoutingHandler.Route(windowModel, route);
                }
                else
                {
                    string defaultRoute = windowModel.DefaultRoute;
                    if (defaultRoute != null)
                    {
                        RoutingHandler.Route(windowModel, defaultRoute);
                    }
                }
            }
        }

        /// <summary>
        /// Handles the connection's live-sign, then queues the command in the connection's message
        /// cache on a worker task and blocks until that task ends. The messageNumber lets the cache
        /// order commands against diffs.
        /// </summary>
        internal static async Task ExecuteCommand(
            this ISessionExecutionContext context,
            string windowId,
            string commandId,
            object parameters,
            int messageNumber)
        {
            // Keep-Alive treatment
            string connectionId = context.GetConnectionId();
            // When GetIsNotAliveAndBeyondTimeout returns false, the session is checked. A missing
            // session stops the caller's connection and drops the command. Otherwise DoKeepAlive
            // refreshes the live-sign before queuing. A ConnectionWithoutSessionException rethrown
            // by DoKeepAlive leaves this method unhandled.
            if (!SessionCache.SessionConnectionManager.GetIsNotAliveAndBeyondTimeout(connectionId))
            {
                Logger.Warn("Received command from a connection that seem not to be alive any more. We did not receive a keep-alive recently and already reached the timeout. This sounds like a bug!");

                string sessionId = context.GetSessionId();
                bool sessionExists = SessionCache.Instance.SessionExists(sessionId);

                if (!sessionExists)
                {
                    Logger.Warn("Corresponding session does not exist. Stopping connection...");
                    await context.StopCallerConnection("Session seems to have timed-out on server", "Lost connection to the server");
                    return;
                }

                // Keep-Alive handling
                await context.DoKeepAlive(connectionId, windowId);
            }

            // Only the cancellation token of this lock object is used. Once it is cancelled, the
            // queued delegate no longer starts.
            IRamphastosSessionLockObject lockObject = SessionCache.SessionConnectionManager.GetLockObject(context.GetSessionId(), true);
                
            // Executing the command has to be called on a different thread in order to ensure responsiveness of the signalr connection.
            Task monitoredTask = Task.Factory.StartNew(() =>
            {
                // The cached class will take care of queueing commands and other
                // messages and execute them in the right order, if diffs and commands
                // arrived in the wrong sequence.
                ConnectionMessageCache cache = connectionMessageCaches[connectionId];
                // The message number goes with the command so that the cache can decide whether to
                // run it now or hold it.
                cache.TryExecuteCommand(windowId, commandId, parameters, messageNumber, context);
            }, lockObject.CancellationToken);
            // Blocks the caller until the delegate returns. A KeyNotFoundException from the cache
            // lookup, or a cancellation, comes back as an AggregateException.
            monitoredTask.Wait();
        }

        /// <summary>
        /// Runs a version-1 command on the window's remote controller under a token linked to both
        /// the controller and the session lock. Command failures are logged and shown through the
        /// window's view client. SessionInvalidException terminates the session, and other failures
        /// go to the caller's connection as an error view model.
        /// </summary>
        internal static async Task DoExecuteCommand(this ISessionExecutionContext context, string windowId, string commandId, object parameters, string sessionId = null)
        {
            try
            {
                if (Logger.IsDebugEnabled())
                {
                    Logger.Debug(string.Format("executing command: {0}", commandId));
                }

                IRamphastosSessionLockObject sessionLockObj = SessionCache.SessionConnectionManager.GetLockObject(context.GetSessionId(sessionId), true);

                // GetSessionAccess returns null for failures other than SessionInvalidException.
                // The validity check below decides whether to continue with that access.
                using (RamphastosSessionAccess access = context.GetSessionAccess(sessionId))
                {
                    bool accessValid = await context.CheckConnectionStatusAndStopIfRequired(access);

                    if (!accessValid)
                    {
                        if (Logger.IsDebugEnabled())
                        {
                            Logger.Debug("Cannot execute command for session " + sessionId + ". Access not valid.");
                        }
                        return;
                    }

                    IRemoteController remoteController = access.SessionContainer.GetRemoteController(windowId);

                    if (access.SessionContainer == null)
                    {
                        string msg = "SessionContainer was null. Could not execute the command. Command id was '" +
                                     commandId + "'";
                        Logger.Error(msg);
                        return;
                    }

                    try
                    {
                        // Cancelling either the window's controller or the session lock cancels
                        // the command. The linked source is disposed only after the awaited
                        // command completes.
                        using (CancellationTokenSource linkedTokenSource = CancellationTokenSource.CreateLinkedTokenSource(remoteController.CancellationToken, sessionLockObj.CancellationToken))
                        {
                            CancellationToken linkedToken = linkedTokenSource.Token;
                            await remoteController.ExecuteCommand(commandId, parameters, HubParser, linkedToken, TaskScheduler.Default, remoteController.ExecutionContextInfo);
                        }
                    }
                    catch (Exception e)
                    {
                        // unwrap AggregateExceptions from Tasks to get clean error messages
                        while (e is AggregateException)
                        {
                            e = e.InnerException;
                        }
                        HealthStatusReport.ReportException(e);
                        string msg;
                        // This exception is logged without its stack trace, because the message
                        // states it has already been logged where the authentication request
                        // failed.
                        if (e is AuthenticationRequestException)
                        {
                            msg = "Command seems to have triggered an OnAuthenticationRequested event on the application that failed. It is advised " +
                                  "to handle the AuthenticationRequestException exception yourself. The error should already have been logged.";
                            Logger.Error(msg);
                        }
                        else
                        {
                            msg = "Could not execute the command. Command id was '" +
                                  commandId + "'";
                            Logger.Error(msg, e);
                        }

                        if (RamphastosConfig.FatalErrorStrategy == FatalErrorStrategy.ShowErrorPopup)
                        {
                            string operation = "Execution of command '" + commandId + "'";
                            RamphastosViewModel errorRootViewModel = new FatalErrorRootViewModel(e, operation, null);

                            // Command failures are shown through the window's own view client. The
                            // outer catch instead addresses only the caller's connection through
                            // the hub context.
                            await remoteController.ViewClient.UpdateViewModel(errorRootViewModel, remoteController, null);
                        }
                    }
                }
            }
            catch (SessionInvalidException sex)
            {
                // This handler covers the session lookup and the validity check. It does not cover
                // the command itself, whose exceptions the inner catch has already handled.
                await context.HandleInvalidSession(sex, sessionId);
            }
            catch (Exception ex)
            {
                HealthStatusReport.ReportException(ex);
                string msg = "Fatal error while executing command with id='" + commandId + "'";
                Logger.Error(msg, ex);

                if (RamphastosConfig.FatalErrorStrategy == FatalErrorStrategy.ShowErrorPopup)
                {
                    string operation = "Execution of command '" + commandId + "'";
                    RamphastosViewModel errorRootViewModel = new FatalErrorRootViewModel(ex, operation, null);

                    await context.HubContext.UpdateErrorViewModelOnCaller(errorRootViewModel, new List<string>
                    {
                        context.GetConnectionId()
                    });
                }
            }
        }

        /// <summary>
        /// Must run before any command or diff arrives on this connection. For a duplicate id,
        /// TryAdd fails, the existing cache is kept and the new one is discarded.
        /// </summary>
        internal static void AddConnection(this ISessionExecutionContext context, string connectionId)
        {
            if (!connectionMessageCaches.TryAdd(connectionId, new ConnectionMessageCache()))
            {
                Logger.Error("Could not add connectionId to connectionMessageCaches. OnConnected was not handled correctly.");
            }
        }

        /// <summary>
        /// The connection is removed from the session connection manager even when no cache entry
        /// was found.
        /// </summary>
        internal static void RemoveConnection(this ISessionExecutionContext context, string connectionId)
        {
        
            if (!connectionMessageCaches.TryRemove(connectionId, out _))
            {
                Logger.Error("Could not remove connectionId to connectionMessageCaches. OnDisconnected was not handled correctly. This could result in a MemoryLeak!");
            }

            SessionCache.SessionConnectionManager.TryRemoveConnection(connectionId);
        }

        /// <summary>
        /// Throttles through a stability encapsulation that has no session lock object, then hands
        /// the diff to the connection's message cache with its message number. The calling thread
        /// blocks on the started task.
        /// </summary>
        internal static void ApplyClientDiff(this ISessionExecutionContext context, string windowId, string belvanoPath, string diff, int messageNumber)
        {
            string connectionId = context.GetConnectionId();

            OperationEncapsulation encapsulation = context.StabilityOperator.GetEncapsulation(OperationEnum.ApplyClientDiff, null);
            Task monitoredTask = Task.Factory.StartNew(
                async () =>
                {
                    using (encapsulation)
                    {
                        // applying the diffs generally is uncritical. Because of that we do not need to obtain a semaphore here
                        bool canProceed = await encapsulation.ThrottleIfRequiredAsync().ConfigureAwait(false);
                        // A throttled diff is dropped without any message to the client.
                        if (!canProceed)
                        {
                            return;
                        }

                        // The cached class will take care of queueing commands and other
                        // messages and execute them in the right order, if diffs and commands
                        // arrived in the wrong sequence.
                        ConnectionMessageCache cache = connectionMessageCaches[context.GetConnectionId()];
                        // The diff string is passed on unparsed. Deserializing it is left to
                        // DoApplyClientDiff.
                        cache.TryApplyClientDiff(windowId, belvanoPath, diff, messageNumber, context);
                    }
                },
                encapsulation.CancellationToken);
            monitoredTask.Wait();
        }

        /// <summary>
        /// Applies one part of a client diff that was split into several messages.
        /// </summary>
        internal static void ApplyPartialClientDiff(this ISessionExecutionContext context, string windowId, string belvanoPath, string diff, int messageNumber, int index, int count)
        {
            // Follows the same throttle-and-queue path as ApplyClientDiff. The part index and part
            // count go to the cache unchanged, and this method does not check their range.
            string connectionId = context.GetConnectionId();

            OperationEncapsulation encapsulation = context.StabilityOperator.GetEncapsulation(OperationEnum.ApplyClientDiff, null);
            Task monitoredTask = Task.Factory.StartNew(
                async () =>
                {
                    using (encapsulation)
                    {
                        // applying the diffs generally is uncritical. Because of that we do not need to obtain a semaphore here
                        bool canProceed = await encapsulation.ThrottleIfRequiredAsync().ConfigureAwait(false);
                        if (!canProceed)
                        {
                            return;
                        }

                        // The cached class will take care of queueing commands and other
                        // messages and execute them in the right order, if diffs and commands
                        // arrived in the wrong sequence.
                        ConnectionMessageCache cache = connectionMessageCaches[context.GetConnectionId()];
                        cache.TryApplyPartialClientDiff(windowId, belvanoPath, diff, messageNumber, index, count, context);
                    }
                },
                encapsulation.CancellationToken);
            // Blocks the hub thread in the same way as ApplyClientDiff.
            monitoredTask.Wait();
        }

        /// <summary>
        /// Parses the diff text as a JsonDiffPatchDelta and applies it at belvanoPath through the
        /// window's JsonDiffPatchSyncClient. Invalid JSON or a failing patch goes to
        /// DoApplyClientDiffErrorCallback, while SessionInvalidException terminates the session.
        /// </summary>
        internal static async Task DoApplyClientDiff(this ISessionExecutionContext context, string windowId, string belvanoPath, string diff, string sessionId = null)
        {
            try
            {
                using (RamphastosSessionAccess access = context.GetSessionAccess(sessionId))
                {
                    bool accessValid = await context.CheckConnectionStatusAndStopIfRequired(access);

                    if (!accessValid)
                    {
                        if (Logger.IsDebugEnabled())
                        {
                            Logger.Debug("Cannot execute ApplyClientDiff for session " + sessionId + ". Access not valid.");
                        }

                        return;
                    }

                    IRemoteController remoteController = access.SessionContainer.GetRemoteController(windowId);

                    // A malformed diff throws here, is caught by the general handler below and is
                    // shown to the caller as an error.
                    JsonDiffPatchDelta delta = JsonConvert.DeserializeObject<JsonDiffPatchDelta>(diff);

                    // Tells the sync client which connection sent the change.
                    ConnectionInfo connectionInfo = new ConnectionInfo(context.GetConnectionId());
                    remoteController.GetSyncClient<JsonDiffPatchSyncClient>().ApplyClientDiff(belvanoPath, delta, connectionInfo);
                }
            }
            catch (SessionInvalidException sex)
            {
                await context.HandleInvalidSession(sex, sessionId);
            }
            catch (Exception ex)
            {
                await context.DoApplyClientDiffErrorCallback(ex);
            }
        }

        /// <summary>
        /// Logs the failure and, under ShowErrorPopup, sends an error view model to the caller's
        /// connection only. Unlike the command paths, it does not report to HealthStatusReport.
        /// </summary>
        private static async Task DoApplyClientDiffErrorCallback(this ISessionExecutionContext context, Exception e)
        {
            Logger.Error("Error while applying diff ", e);
            if (RamphastosConfig.FatalErrorStrategy == FatalErrorStrategy.ShowErrorPopup)
            {
                FatalErrorRootViewModel viewModel = new FatalErrorRootViewModel(e, "applying client diff", null);
                await context.HubContext.UpdateErrorViewModelOnCaller(viewModel, new List<string>
                {
                    context.GetConnectionId()
                });
            }
        }

        /// <summary>
        /// Works like ExecuteCommand but returns a value. If the cache ran the command at once, its
        /// result is returned. Otherwise a CommandCompletionTicket carrying the message number is
        /// returned. A missing session returns null after the caller's connection is stopped.
        /// </summary>
        internal static async Task<object> ExecuteCommandV2(
            this ISessionExecutionContext context,
            string windowId,
            RamphastosCommandV2ExecuteModel commandV2ExecuteModel,
            int messageNumber)
        {
            // Keep-Alive treatment
            string connectionId = context.GetConnectionId();
            if (!SessionCache.SessionConnectionManager.GetIsNotAliveAndBeyondTimeout(connectionId))
            {
                Logger.Warn("Received command from a connection that seem not to be alive any more. We did not receive a keep-alive recently and already reached the timeout. This sounds like a bug!");

                string sessionId = context.GetSessionId();
                bool sessionExists = SessionCache.Instance.SessionExists(sessionId);

                if (!sessionExists)
                {
                    Logger.Warn("Corresponding session does not exist. Stopping connection...");
                    await context.StopCallerConnection("Session seems to have timed-out on server", "Lost connection to the server");
                    return null;
                }

                // Keep-Alive Handling
                await context.DoKeepAlive(connectionId, windowId);
            }

            IRamphastosSessionLockObject lockObject = SessionCache.SessionConnectionManager.GetLockObject(context.GetSessionId(), true);

            // Executing the command has to be called on a different thread in order to ensure responsiveness of the signalr connection.
            Task<ConnectionMessageCache.CachedCommandV2> monitoredTask = Task.Factory.StartNew(() =>
            {
                // The cached class will take care of queueing commands and other
                // messages and execute them in the right order, if diffs and commands
                // arrived in the wrong sequence.
                ConnectionMessageCache cache = connectionMessageCaches[connectionId];
                return cache.TryExecuteCommandV2(windowId, commandV2ExecuteModel, messageNumber, context);
            }, lockObject.CancellationToken);
            // Result blocks until the cache returns. A cancelled lock token or a missing cache
            // entry surfaces here as an AggregateException.
            ConnectionMessageCache.CachedCommandV2 response = monitoredTask.Result;
            if (response.Executed)
            {
                return response.Result;
            }

            // The ticket is stored on the same object the cache returned, and that same ticket is
            // what the client receives.
            response.CompletionTicket = new CommandCompletionTicket(messageNumber);
            return response.CompletionTicket;
        }

        /// <summary>
        /// Version-2 counterpart of DoExecuteCommand. It returns the command's result, or null when
        /// access is invalid or any failure was handled. With no sessionId given, the id is taken
        /// from the context first, so both the lock lookup and HandleInvalidSession use the
        /// resolved id.
        /// </summary>
        internal static async Task<object> DoExecuteCommandV2(this ISessionExecutionContext context, string windowId, RamphastosCommandV2ExecuteModel commandV2ExecuteModel, string sessionId = null)
        {
            try
            {
                if (Logger.IsDebugEnabled())
                {
                    Logger.Debug("executing command: " + commandV2ExecuteModel.TargetType + ":" + commandV2ExecuteModel.MethodName);
                }

                if (sessionId == null)
                {
                    sessionId = context.GetSessionId();
                }

                // The lock object supplies only its cancellation token, which is linked with the
                // controller's token below.
                IRamphastosSessionLockObject sessionLockObj = SessionCache.SessionConnectionManager.GetLockObject(sessionId, true);

                using (RamphastosSessionAccess access = context.GetSessionAccess(sessionId))
                {
                    bool accessValid = await context.CheckConnectionStatusAndStopIfRequired(access);

                    if (!accessValid)
                    {
                        if (Logger.IsDebugEnabled())
                        {
                            Logger.Debug("Cannot execute command for session " + sessionId + ". Access not valid.");
                        }
                        return null;
                    }

                    IRemoteController remoteController = access.SessionContainer.GetRemoteController(windowId);

                    if (access.SessionContainer == null)
                    {
                        string msg = "SessionContainer was null. Could not execute the command " +
                                     commandV2ExecuteModel.TargetType + ":" + commandV2ExecuteModel.MethodName;
                        Logger.Error(msg);
                    }

                    try
                    {
                        using (CancellationTokenSource linkedTokenSource = CancellationTokenSource.CreateLinkedTokenSource(remoteController.CancellationToken, sessionLockObj.CancellationToken))
                        {
                            CancellationToken linkedToken = linkedTokenSource.Token;
                            Task<object> r = remoteController.ExecuteCommandV2(commandV2ExecuteModel, linkedToken, TaskScheduler.Default);
                            // Waiting on Result inside the using block keeps the linked token
                            // source alive until the command ends. Failures then arrive wrapped
                            // and are unwrapped in the catch.
                            return r.Result;
                        }
                    }
                    catch (Exception e)
                    {
                        // unwrap AggregateExceptions from Tasks to get clean error messages
                        while (e is AggregateException) { e = e.InnerException; }
                        HealthStatusReport.ReportException(e);

                        string msg;
                        if (e is AuthenticationRequestException)
                        {
                            msg = "Command seems to have triggered an OnAuthenticationRequested event on the application that failed. It is advised " +
                                  "to handle the AuthenticationRequestException exception yourself. The error should already have been logged.";
                            Logger.Error(msg);
                        }
                        else
                        {
                            msg = "Could not execute the command  " +
                                  commandV2ExecuteModel.TargetType + ":" + commandV2ExecuteModel.MethodName;
                            Logger.Error(msg, e);
                        }

                        if (RamphastosConfig.FatalErrorStrategy == FatalErrorStrategy.ShowErrorPopup)
                        {
                            string operation = "Execution of command " + commandV2ExecuteModel.TargetType + ":" + commandV2ExecuteModel.MethodName;
                            RamphastosViewModel errorRootViewModel = new FatalErrorRootViewModel(e, operation, null);

                            // The error popup goes through the window's view client, and the
                            // method then falls through to return null.
                            await remoteController.ViewClient.UpdateViewModel(errorRootViewModel, remoteController, null);
                        }
                    }
                }
            }
            catch (SessionInvalidException sex)
            {
                await context.HandleInvalidSession(sex, sessionId);
            }
            catch (Exception ex)
            {
                HealthStatusReport.ReportException(ex);
                string msg = "Fatal error while executing command " + commandV2ExecuteModel.TargetType + ":" + commandV2ExecuteModel.MethodName;
                Logger.Error(msg, ex);

                if (RamphastosConfig.FatalErrorStrategy == FatalErrorStrategy.ShowErrorPopup)
                {
                    string operation = "Execution of command " + commandV2ExecuteModel.TargetType + ":" + commandV2ExecuteModel.MethodName;
                    RamphastosViewModel errorRootViewModel = new FatalErrorRootViewModel(ex, operation, null);

                    await context.HubContext.UpdateErrorViewModelOnCaller(errorRootViewModel, new List<string>
                    {
                        context.GetConnectionId()
                    });
                }
            }

            // Reached after every handled failure and after a SessionInvalidException.
            return null;
        }

        /// <summary>
        /// The connection is registered before the status is set to Connected. The lock object
        /// returned by registration is handed back to the caller.
        /// </summary>
        internal static IRamphastosSessionLockObject EnsureConnectionCached(this ISessionExecutionContext context, Claim sessionClaim, string windowId)
        {
            IRamphastosSessionLockObject r = SessionCache.SessionConnectionManager.AddConnectionIdToSession(sessionClaim.Value, windowId, context.GetConnectionId(), false);
            SessionCache.SessionConnectionManager.SetSessionStatus(sessionClaim.Value, ConnectionStatus.Connected);
            return r;
        }

        /// <summary>
        /// The id goes through context.GetSessionId before it is logged and used for termination.
        /// The client is told "Session timed out".
        /// </summary>
        internal static async Task HandleInvalidSession(this ISessionExecutionContext context, SessionInvalidException exception, string sessionId)
        {
            sessionId = context.GetSessionId(sessionId);

            string msg = $"SessionInvalidException exception for session with SessionId='{sessionId}'. Attempting to delete the session.";
            Logger.Error(msg, exception);

            await context.TerminateSession(sessionId, msg, "Session timed out");
        }

        /// <summary>
        /// Stops every connection to be notified for the session, makes sure the caller is stopped
        /// too, then stops the cached session and asks the stability operator to watch for orphaned
        /// threads. Termination still goes ahead when the per-session semaphore is not granted. Any
        /// failure stops only the caller's connection.
        /// </summary>
        internal static async Task TerminateSession(this ISessionExecutionContext context, string sessionId, string reason, string userMessage)
        {
            try
            {
                IRamphastosSessionLockObject lockObject = SessionCache.SessionConnectionManager.GetLockObject(context.GetSessionId(sessionId), false);
                using (SingleExecutionPerSession singleExecution = new SingleExecutionPerSession(lockObject))
                {
                    bool executionAllowed = await singleExecution.CanExecute().ConfigureAwait(false);
                    if (!executionAllowed)
                    {
                        Logger.Warn("Could not acquire semaphore. Will nevertheless attempt to stop session. Deleting session more important than potential side-effects");
                    }

                    // The list holds connection ids: it is passed to StopConnections and checked
                    // against the caller's connection id below.
                    List<string> sessionIdsForNotification = SessionCache.SessionConnectionManager.GetConnectionsToNotify(sessionId);

                    if (sessionIdsForNotification.Count > 0)
                    {
                        Logger.Info("Terminating connections for session-id='" + sessionId + "'");
                    }

                    await context.HubContext.StopConnections(sessionIdsForNotification, reason, userMessage);

                    // The caller is stopped separately only when it was not already in the list,
                    // so it is not stopped twice.
                    if (!sessionIdsForNotification.Contains(context.GetConnectionId()))
                    {
                        Logger.Warn("ConnectionId was not part of connections scheduled for notification. Stopping caller directly. This indicated a bug.");
                        await context.HubContext.StopConnections(new List<string>{context.GetConnectionId()}, reason, userMessage);
                    }

                    // The session may already be gone, for example after a concurrent termination.
                    // In that case only the connections are closed.
                    if (SessionCache.Instance.SessionExists(sessionId))
                    {
                        Logger.Info("Terminating session with session-id='" + sessionId + "'");
                        SessionCache.Instance.StopSession(sessionId, false, true);
                        context.StabilityOperator.MonitorForOrphanSessionThreadsIfRequired(sessionId);
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Error("Fatal error while trying to terminate session. Session will eventually get deleted.", e);
                await context.HubContext.StopConnections(new List<string> { context.GetConnectionId() }, reason, userMessage);
            }
        }

        /// <summary>
        /// Refreshes the connection's live-sign. A corrupted connection is closed, a
        /// ConnectionWithoutSessionException goes to the caller unchanged, and any other failure is
        /// only logged.
        /// </summary>
        internal static async Task DoKeepAlive(this ISessionExecutionContext context, string connectionId, string executeFallBackCheckWindowId = null)
        {
            try
            {
                SessionCache.SessionConnectionManager.UpdateConnectionLiveSign(connectionId, executeFallBackCheckWindowId);
            }
            catch (CorruptedConnectionException e)
            {
                Logger.Error("Error while trying to update live-sign of connection. corrupted connection", e);
                await context.HubContext.StopConnections(new List<string>{ connectionId }, "Error while trying to update live-sign of connection. corrupted connection", "Lost connection to the server");
            }
            catch (ConnectionWithoutSessionException)
            {
                throw;
            }
            catch (Exception e)
            {
                Logger.Error("Error while trying to update live-sign of connection", e);
            }
        }

        /// <summary>
        /// Builds session access from the resolved claim. SessionInvalidException goes to the
        /// caller, and every other failure becomes a warning naming the calling method plus a null
        /// return. For example, a claim with the value "NoAccessToken" throws a generic Exception,
        /// which the second catch turns into null.
        /// </summary>
        internal static RamphastosSessionAccess GetSessionAccess(this ISessionExecutionContext context, string sessionId, [CallerMemberName] string caller = null)
        {
            try
            {
                Claim sessionClaim = SessionClaimHelperInstance.GetSessionClaim(sessionId);
                if (sessionClaim.Value == "NoAccessToken")
                {
                    throw new Exception("Cannot access a session with no session-claim. This should not happen.");
                }
                RamphastosSessionAccess r = new RamphastosSessionAccess(sessionClaim.Value, context);

                return r;
            }
            catch (SessionInvalidException)
            {
                throw;
            }
            catch (Exception e)
            {
                Logger.Warn($"Error while trying to load session with id '{sessionId}' for caller-method '{caller}'. Exception: {e}");
                return null;
            }
        }

        /// <summary>
        /// Resolved from the service provider the first time it is needed, then kept for the life
        /// of the process.
        /// </summary>
        private static ISessionClaimHelper sessionClaimHelper;
        
        /// <summary>
        /// An AsyncLocal override takes precedence over the cached instance. A null result from the
        /// service provider is not remembered, so resolution is tried again on the next access.
        /// </summary>
        private static ISessionClaimHelper SessionClaimHelperInstance
        {
            get
            {
                // The override's value flows with the current async context, so setting it affects
                // only that execution flow and leaves the static instance untouched.
                if (IntermediateSessionClaimHelper.Value != null)
                {
                    return IntermediateSessionClaimHelper.Value;
                }

                // If we do not have the instance then get it from the provider
                if (sessionClaimHelper == null)
                {

                    sessionClaimHelper = ServiceCollectionExtensions.ServiceProvider.GetService<ISessionClaimHelper>();
                }
                return sessionClaimHelper;
            }
        }
    }
}
