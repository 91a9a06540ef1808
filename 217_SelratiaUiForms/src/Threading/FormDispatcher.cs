/*
 * Marshals callbacks to the WPF Dispatcher of the thread that created the instance, either
 * synchronously through Invoke or awaited through BeginInvoke; null callbacks are rejected.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Threading;
using Selratia.Framework.Architecture;

namespace Selratia.Ui.Forms.Threading;

public class FormDispatcher : IDispatcher
{
    readonly Dispatcher dispatcher = Dispatcher.CurrentDispatcher;

    public void Invoke(Action callback)
    {
        Check.ArgumentNullCheck(callback, nameof(callback), nameof(Invoke));
        dispatcher.Invoke(callback);
    }

    public async Task BeginInvoke(Action callback)
    {
        Check.ArgumentNullCheck(callback, nameof(callback), nameof(BeginInvoke));
        await dispatcher.BeginInvoke(callback);
    }
}
