/*
 * Wraps a controller action and an optional error callback, running at most once. Execute catches
 * the action's exception and awaits the callback with it, then drops both delegates so later calls
 * do nothing.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;

namespace ObriLin.Core.Threading;

public class SequentialOperation
{
    private Action<IRamphastosController>? action;
    private Func<Exception, Task>? errorCallback;
    public StackTrace? StackTraceWhenPushed { get; set; }

    public SequentialOperation(Action<IRamphastosController> action,
        Func<Exception, Task> errorCallback)
    {
        this.action = action;
        this.errorCallback = errorCallback;
    }

    public SequentialOperation(Action<IRamphastosController> action, Action<Exception> errorCallback)
    {
        this.action = action;
        // Adapts a synchronous callback to the task-returning form used by Execute.
        this.errorCallback = exc =>
        {
            errorCallback(exc);
            return Task.CompletedTask;
        };
    }

    /// <summary>
    /// With no callback, an exception from the action is caught and discarded.
    /// </summary>
    public SequentialOperation(Action<IRamphastosController> action)
    {
        this.action = action;
    }

    public async Task Execute(IRamphastosController controller)
    {
        if (action != null)
        {
            try
            {
                action(controller);
            }
            catch (Exception exc)
            {
                if (errorCallback != null)
                    await errorCallback(exc);
            }
            finally
            {
                // Cleared in finally, so this happens even when the error callback itself throws,
                // and that exception still reaches the caller.
                action = null;
                errorCallback = null;
            }
        }
    }
}
