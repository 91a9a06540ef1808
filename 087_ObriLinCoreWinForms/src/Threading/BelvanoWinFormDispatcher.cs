/*
 * Marshals actions and async delegates onto the thread whose WPF dispatcher was current when the
 * instance was built. The async overloads await twice, first for the queued operation to run and
 * then for the task the delegate returned, so the delegate's completion and exceptions reach the
 * caller.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using ObriLin.Core.Threading;

namespace ObriLin.Core.WinForms.Threading
{

public class RamphastosWinFormDispatcher : IRamphastosDispatcher
{

/// <summary>
/// This is captured at construction, so the instance must be created on the UI thread it should
/// target; CurrentDispatcher makes a new dispatcher for a thread that lacks one.
/// </summary>
System.Windows.Threading.Dispatcher dispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;

public void BeginInvoke(Action action)
{
    dispatcher.BeginInvoke(action);
}

public void Invoke(Action action)
{
    dispatcher.Invoke(action);
}

public async Task InvokeAsync(Func<Task> asyncMethod)
{
    await await dispatcher.InvokeAsync(asyncMethod);
}

public async Task InvokeAsync(Func<Task> asyncMethod, CancellationToken cancellationToken)
{
    // The token goes only to the queued dispatcher operation and is not passed to asyncMethod.
    await await dispatcher.InvokeAsync(
          asyncMethod,
          System.Windows.Threading.DispatcherPriority.Normal,
          cancellationToken);
}

public async Task<T> InvokeAsync<T>(Func<Task<T>> asyncMethod)
{
    T value = default(T);
    // The result lands in a captured local that is read only after both awaits, so it is set by
    // then; ConfigureAwait(true) keeps the rest of the lambda on the dispatcher thread.
    await await dispatcher.InvokeAsync(async () =>
    {
        var valueInner = await asyncMethod().ConfigureAwait(true);
        value = valueInner;
    });
    return value;
}

public async Task<T> InvokeAsync<T>(Func<Task<T>> asyncMethod, CancellationToken cancellationToken)
{
    T value = default(T);
    await await dispatcher.InvokeAsync(
          async () =>
    {
        var valueInner = await asyncMethod().ConfigureAwait(true);
        value = valueInner;
    }, System.Windows.Threading.DispatcherPriority.Normal, cancellationToken);
    return value;
}

}

}
