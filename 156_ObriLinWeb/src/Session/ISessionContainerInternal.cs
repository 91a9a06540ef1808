/*
 * Internal session operations: changing the session id, removing windows, and access to the
 * execution context info together with a lock object for it. NeedToCacheExecution decides
 * asynchronously, given the view client and hub context, whether a single execution needs caching
 * in ServerToClientExecutionCache.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR;
using ObriLin.Core.Threading;
using ObriLin.Web.SessionExecution;
using ObriLin.Web.Throttling;

namespace ObriLin.Web.Session
{
    /// <summary>
    /// A session is a container that holds all information about a belvano application session.
    /// </summary>
    internal interface ISessionContainerInternal : ISessionContainer
    {
        void UpdateSessionId(string newId);

        RamphastosExecutionContextInfo ExecutionContextInfo { get; set; }

        object ExecutionContextInfoLock { get; }

        bool TryRemoveWindow(string windowId);

        ServerToClientExecutionCache ServerToClientExecutionCache { get; }

        Task<bool> NeedToCacheExecution(SingleExecutionPerSession singleExecution, RamphastosWebViewClient webEventClient, IHubContext<RamphastosHub> hubContext);
    }
}
