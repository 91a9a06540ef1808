/*
 * RamphastosRemoteConnection builds a RamphastosUnhub for a connection id and session id and
 * optionally runs a periodic keep-alive timer. It forwards start, command and session-access calls
 * to the session execution extensions, with the unhub as execution context, after first storing
 * the unhub in the IntermediateSessionClaimHelper holder. RamphastosUnhub registers itself as a
 * connection on construction and unregisters on Dispose. Its caller-notification members return
 * completed tasks without further work.
 */
namespace ObriLin.Web.DirectConnection
{
    public class RamphastosRemoteConnection : IDisposable
    {
        private readonly ObriLin.Core.Logging.IRamphastosLogger logger = ObriLin.Core.Logging.RamphastosLogging.GetLogger<RamphastosRemoteConnection>();
        /// <summary>
        /// The unhub is created in the constructor, owned by this connection and disposed in
        /// Dispose.
        /// </summary>
        private readonly ObriLin.Web.DirectConnection.RamphastosUnhub ramphastosUnhub;
        private readonly string currentConnectionId;
        private readonly string sessionId;
        /// <summary>
        /// This is the message number for ExecuteCommandV2; post-increment gives the first call 0,
        /// the next 1, and so on.
        /// </summary>
        private int commandMessageNumber;
        /// <summary>
        /// This is null when keep-alive is disabled.
        /// </summary>
        private System.Threading.Timer? timerSendKeepAlive;
        public RamphastosRemoteConnection(string connectionId, string sessionId)
        {
            currentConnectionId = connectionId;
            this.sessionId = sessionId;
            ramphastosUnhub = new ObriLin.Web.DirectConnection.RamphastosUnhub(connectionId, sessionId);
            // Keep-alive is enabled by a positive timeout setting, while the timer's first delay
            // and period both use the interval setting, e.g. 30 seconds gives 30000 ms.
            if (RamphastosWebConfig.ConnectionKeepAliveTimeoutSeconds > 0)
            {
                timerSendKeepAlive = new System.Threading.Timer(SendKeepAlive, null, RamphastosWebConfig.ConnectionKeepAliveIntervalSeconds * 1000, RamphastosWebConfig.ConnectionKeepAliveIntervalSeconds * 1000);
            }
        }

        /// <summary>
        /// Exposes the process-wide SessionCache singleton, not a per-connection instance.
        /// </summary>
        public ObriLin.Web.Session.SessionCache SessionCacheInstance
        {
            get => ObriLin.Web.Session.SessionCache.Instance;
        }

        /// <summary>
        /// This timer callback returns at once when no timer field is set.
        /// </summary>
        private void SendKeepAlive(object? state)
        {
            if (timerSendKeepAlive == null)
                return;

            try
            {
                // Wait blocks the timer thread until the keep-alive completes. Any failure,
                // including one wrapped by Wait, is logged as a warning so the timer keeps
                // running.
                ObriLin.Web.SessionExecution.SessionExecutionContextExtensions.DoKeepAlive(ramphastosUnhub, currentConnectionId, null).Wait();
            }
            catch (Exception ex)
            {
                logger.Warn("Exception for keep-alive", ex);
            }
        }

        public async System.Threading.Tasks.Task StartApplication(string windowId, string route, Newtonsoft.Json.Linq.JObject? parameters)
        {
            // Each entry point stores this connection's unhub in the
            // IntermediateSessionClaimHelper holder before delegating, and passes the same unhub
            // as the execution context.
            ObriLin.Web.SessionExecution.SessionExecutionContextExtensions.IntermediateSessionClaimHelper.Value = ramphastosUnhub;
            await ObriLin.Web.SessionExecution.SessionExecutionContextExtensions.DoStartApplication(ramphastosUnhub, windowId, route, parameters, sessionId);
        }

        /// <summary>
        /// Unlike StartApplication, this returns the delegated task directly rather than awaiting
        /// it.
        /// </summary>
        public System.Threading.Tasks.Task ExecuteCommand(string windowId, string commandId, Newtonsoft.Json.Linq.JObject? parameters)
        {
            ObriLin.Web.SessionExecution.SessionExecutionContextExtensions.IntermediateSessionClaimHelper.Value = ramphastosUnhub;
            return ObriLin.Web.SessionExecution.SessionExecutionContextExtensions.DoExecuteCommand(ramphastosUnhub, windowId, commandId, parameters, sessionId);
        }

        public async System.Threading.Tasks.Task ExecuteCommandV2(string windowId, System.Type viewModelType, string viewModelId, string commandId, params object[]? parameters)
        {
            // The view-model type is identified by its ToString text, e.g. System.String for
            // typeof(string).
            var executeModel = new ObriLin.Core.Commands.RamphastosCommandV2ExecuteModel(viewModelType.ToString(), viewModelId, commandId, Array.Empty<string>(), Array.Empty<string>());
            ObriLin.Web.SessionExecution.SessionExecutionContextExtensions.IntermediateSessionClaimHelper.Value = ramphastosUnhub;
            await ObriLin.Web.SessionExecution.SessionExecutionContextExtensions.ExecuteCommandV2(ramphastosUnhub, windowId, executeModel, commandMessageNumber++);
        }

        public ObriLin.Web.Session.RamphastosSessionAccess GetSessionAccess()
        {
            ObriLin.Web.SessionExecution.SessionExecutionContextExtensions.IntermediateSessionClaimHelper.Value = ramphastosUnhub;
            return ObriLin.Web.SessionExecution.SessionExecutionContextExtensions.GetSessionAccess(ramphastosUnhub, sessionId, "GetSessionAccess");
        }

        public void Dispose()
        {
            // The timer is stopped first so no further keep-alive is scheduled while the
            // connection is removed from the session connection manager and the unhub unregisters
            // itself.
            timerSendKeepAlive?.Dispose();
            ObriLin.Web.Session.SessionCache.SessionConnectionManager.TryRemoveConnection(currentConnectionId);
            ramphastosUnhub.Dispose();
        }

        public static bool SessionExists(string sessionId)
        {
            // With no SessionCache instance yet, every session is reported as missing.
            if (ObriLin.Web.Session.SessionCache.Instance == null)
                return false;

            return ObriLin.Web.Session.SessionCache.Instance.SessionExists(sessionId);
        }
    }

    /// <summary>
    /// This is the execution context for one remote connection, and it also acts as claims-identity
    /// and session-claim provider.
    /// </summary>
    internal class RamphastosUnhub : ObriLin.Web.SessionExecution.ISessionExecutionContext, IDisposable, ObriLin.Web.Authorization.IClaimsIdentityProvider, ObriLin.Web.Helpers.ISessionClaimHelper
    {
        private Microsoft.AspNetCore.SignalR.IHubContext<ObriLin.Web.RamphastosHub> hubContext;
        private readonly string connectionId;
        private readonly string sessionId;
        private ObriLin.Web.Throttling.Operator stabilityOperator;
        private ObriLin.Web.RamphastosEventRegistrationHandler ramphastosEventRegistrationHandler;
        public RamphastosUnhub(string connectionId, string sessionId)
        {
            this.connectionId = connectionId;
            this.sessionId = sessionId;
            // The throttling operator receives this unhub and is exposed only through the explicit
            // ISessionExecutionContext.StabilityOperator implementation.
            stabilityOperator = new ObriLin.Web.Throttling.Operator(this);
            // The hub context comes from the static service provider; GetService returns null when
            // no hub context is registered.
            hubContext = Microsoft.Extensions.DependencyInjection.ServiceProviderServiceExtensions.GetService<Microsoft.AspNetCore.SignalR.IHubContext<ObriLin.Web.RamphastosHub>>(ObriLin.Web.Extensions.ServiceCollectionExtensions.ServiceProvider);
            ramphastosEventRegistrationHandler = new ObriLin.Web.RamphastosEventRegistrationHandler(this, hubContext);
            // This registration pairs with RemoveConnection in Dispose, and both are keyed by the
            // same connection id.
            ObriLin.Web.SessionExecution.SessionExecutionContextExtensions.AddConnection(this, connectionId);
        }

        public System.Threading.Tasks.Task SetQueryStringAccessToken(string accessToken, string? routingUrl = null, System.Collections.Generic.IList<string>? connectionsForNotification = null)
        {
            return System.Threading.Tasks.Task.CompletedTask;
        }

        ObriLin.Web.Throttling.Operator ObriLin.Web.SessionExecution.ISessionExecutionContext.StabilityOperator
        {
            get => stabilityOperator;
        }

        /// <summary>
        /// Culture handling does nothing for this context.
        /// </summary>
        public void EnsureCulture(ObriLin.Web.IRemoteController controller) { }
        public System.Threading.Tasks.Task UpdateErrorViewModelOnCaller(ObriLin.Core.RamphastosViewModel errorViewModel)
        {
            return System.Threading.Tasks.Task.CompletedTask;
        }

        public string GetConnectionId()
        {
            return connectionId;
        }

        public string GetSessionId(string? aSessionId = null)
        {
            return sessionId;
        }

        /// <summary>
        /// Always reports true without inspecting the access.
        /// </summary>
        public System.Threading.Tasks.Task<bool> CheckConnectionStatusAndStopIfRequired(ObriLin.Web.Session.RamphastosSessionAccess access)
        {
            return System.Threading.Tasks.Task.FromResult(true);
        }

        public ObriLin.Web.RamphastosEventRegistrationHandler EventRegistrationHandler
        {
            get => ramphastosEventRegistrationHandler;
        }

        public System.Guid ServerIdentifier { get; }

        public Microsoft.AspNetCore.SignalR.IHubContext<ObriLin.Web.RamphastosHub> HubContext
        {
            get => hubContext;
        }

        public System.Threading.Tasks.Task CallRun(ObriLin.Core.RamphastosWindowModel windowModel, ObriLin.Web.ClientConnectionConfig clientConnectionConfig, System.Collections.Generic.IList<string>? connectionIdsToNotify = null)
        {
            return System.Threading.Tasks.Task.CompletedTask;
        }

        public System.Threading.Tasks.Task OpenView(System.Collections.Generic.IList<string> connectionIds, string windowId)
        {
            return System.Threading.Tasks.Task.CompletedTask;
        }

        public System.Threading.Tasks.Task StopCallerConnection(string reason, string userMessage)
        {
            return System.Threading.Tasks.Task.CompletedTask;
        }

        public System.Threading.Tasks.Task ResolveCommandV2OnCaller(int message, object? value)
        {
            return System.Threading.Tasks.Task.CompletedTask;
        }

        public System.Threading.Tasks.Task RejectCommandV2OnCaller(int message)
        {
            return System.Threading.Tasks.Task.CompletedTask;
        }

        /// <summary>
        /// Delegates to GetClaimsPrincipal, so it shares that method's null behavior.
        /// </summary>
        public System.Security.Principal.IPrincipal GetCurrentPrincipal()
        {
            return GetClaimsPrincipal();
        }

        public void Dispose()
        {
            ObriLin.Web.SessionExecution.SessionExecutionContextExtensions.RemoveConnection(this, connectionId);
        }

        public System.Security.Claims.ClaimsPrincipal GetClaimsPrincipal()
        {
            // Returns null when the thread's current principal is unset or is not a
            // ClaimsPrincipal.
            return System.Threading.Thread.CurrentPrincipal as System.Security.Claims.ClaimsPrincipal;
        }

        public System.Security.Claims.Claim GetSessionClaim(string? aSessionId = null)
        {
            // The optional session id is passed through unchanged, null included.
            return ObriLin.Web.Helpers.SessionClaimHelper.CreateSessionClaim(aSessionId);
        }
    }
}
