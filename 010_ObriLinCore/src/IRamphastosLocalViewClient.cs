/*
 * A disposable view client that also runs the application and exposes a TaskScheduler.
 */
using ObriLin.Core.Threading;
using System;
using System.Threading.Tasks;

namespace ObriLin.Core
{
    public interface IRamphastosLocalViewClient : IRamphastosViewClient, IDisposable
    {
        void RunApplication();
        TaskScheduler TaskScheduler { get; }
    }
}
