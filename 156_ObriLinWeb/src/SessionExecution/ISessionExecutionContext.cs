/*
 * Context for session work on one connection. It resolves connection and session ids, the current
 * principal and culture, and checks connection status, stopping the session if required. It
 * resolves or rejects a V2 command on the caller by message number, and exposes the hub context,
 * event registration handler and server identifier.
 */
using System;
using System.Security.Principal;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR;
using ObriLin.Web.Session;
using ObriLin.Web.Throttling;

namespace ObriLin.Web.SessionExecution
{
    internal interface ISessionExecutionContext
    {
        Operator StabilityOperator { get; }

        void EnsureCulture(IRemoteController controller);

        string GetConnectionId();

        string GetSessionId(string sessionId = null);

        Task<bool> CheckConnectionStatusAndStopIfRequired(RamphastosSessionAccess access);

        RamphastosEventRegistrationHandler EventRegistrationHandler { get; }

        Guid ServerIdentifier { get; }

        Task StopCallerConnection(string reason, string userMessage);

        Task ResolveCommandV2OnCaller(int message, object value);

        Task RejectCommandV2OnCaller(int message);

        IPrincipal GetCurrentPrincipal();

        IHubContext<RamphastosHub> HubContext { get; }
    }
}
