/*
 * Named ambient values that follow the async flow: each name maps to one shared AsyncLocal slot,
 * so a value set in one flow is seen by code continuing that flow, while other flows keep their
 * own value. Unknown names read as null.
 */
using System.Collections.Concurrent;
using System.Threading;

namespace ObriLin.Core.Threading
{
    public static class CallContext
    {
        private static readonly ConcurrentDictionary<string, AsyncLocal<object>> State =
            new ConcurrentDictionary<string, AsyncLocal<object>>();

        public static void SetData(string name, object data)
        {
            State.GetOrAdd(name, _ => new AsyncLocal<object>()).Value = data;
        }

        public static object GetData(string name)
        {
            return State.TryGetValue(name, out var data) ? data.Value : null;
        }

        public static void FreeNamedDataSlot(string name)
        {
            // Removes the slot for every flow at once; a later SetData under the same name creates
            // a fresh slot.
            State.TryRemove(name, out _);
        }
    }
}
