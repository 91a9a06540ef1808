using System;
using System.Threading.Tasks;

namespace Selratia.Framework.Architecture
{
    /// <summary>
    /// Runs work on the thread that owns the UI: Invoke waits for it, BeginInvoke does not.
    /// </summary>
    public interface IDispatcher
    {
        void Invoke(Action callback);

        Task BeginInvoke(Action callback);
    }
}
