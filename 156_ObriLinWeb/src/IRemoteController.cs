/*
 * A disposable controller for one window of a session, exposing the session and window ids, the
 * last route and the execution context.
 */
using System;
using ObriLin.Core;
using ObriLin.Core.Threading;
using ObriLin.Web.Session;

namespace ObriLin.Web
{
    public interface IRemoteController : IRamphastosController, IDisposable, IHasWindowModel
    {

        string SessionId { get; }

        string LastRoute { get; set; }

        RamphastosExecutionContextInfo ExecutionContextInfo { get; }

        string WindowId { get; }

    }
}
