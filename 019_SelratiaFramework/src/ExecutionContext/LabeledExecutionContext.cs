/*
 * Marks the current async flow with a label while a derived instance is alive. Construction
 * increments a per-label AsyncLocal counter, Dispose decrements it, and IsExecutionContextLabeled
 * checks whether the counter is above zero. Nested instances stack, so the flow stays labeled
 * until all of them are disposed.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Selratia.Framework.ExecutionContext;

/// <summary>
/// An basic execution context which can be used to add or to remove 
/// flags to the execution context of a thread. This are static and
/// use the AsyncLocal class, so the execution context (flags) is
/// bound to a the executing thread. Calls with this class are
/// tread safe.
/// </summary>
public abstract class LabeledExecutionContext : IDisposable
{
    protected abstract string Label { get; }

    private static ConcurrentDictionary<string, AsyncLocal<int>>
        State = new ConcurrentDictionary<string, AsyncLocal<int>>();
    
    protected LabeledExecutionContext()
    {
        SetExecutionContextDataOrIncreaseCount();
    }

    private void SetExecutionContextDataOrIncreaseCount()
    {
        // Label is read in the base constructor, before the derived constructor body runs. The
        // AsyncLocal is shared process-wide, while its value differs per flow.
        State.GetOrAdd(Label, _ => new AsyncLocal<int>()).Value++;
    }

    public static bool IsExecutionContextLabeled(string label)
    {
        if (State.TryGetValue(label, out AsyncLocal<int> asyncLocal) && asyncLocal.Value > 0)
        {
            return true;
        }
        
        return false;
    }

    private void ClearExecutionContextDataOrDecreaseCount()
    {
        State.TryGetValue(Label, out AsyncLocal<int> asyncLocal);
        if (asyncLocal != null)
        {
            asyncLocal.Value--;
        }
    }

    protected virtual void Dispose(bool disposing)
    {
        if (disposing)
        {
            ClearExecutionContextDataOrDecreaseCount();
        }
    }
    
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}
