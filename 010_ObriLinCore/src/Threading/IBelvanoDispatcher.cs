/*
 * Declares running work through a dispatcher. BeginInvoke and Invoke take plain Actions. The
 * InvokeAsync overloads take async delegates, with or without a result and a CancellationToken,
 * and return awaitable Tasks.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace ObriLin.Core.Threading
{
    public interface IRamphastosDispatcher {
        void BeginInvoke(Action action);
        void Invoke(Action action);
        Task InvokeAsync(Func<Task> asyncMethod);
        Task InvokeAsync(Func<Task> asyncMethod, CancellationToken cancellationToken);
        Task<T> InvokeAsync<T>(Func<Task<T>> asyncMethod);
        Task<T> InvokeAsync<T>(Func<Task<T>> asyncMethod, CancellationToken cancellationToken);
    }
}
