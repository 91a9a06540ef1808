/*
 * Extension methods that raise an EventHandler only when it has subscribers. The second overload
 * also reads a result back out of the event arguments after the handlers have run, which lets
 * handlers return data by filling in the arguments.
 */
using System;

namespace Selratia.Utils
{
    public static class InvokeExtensions
    {
        public static void SafeInvoke<TEventArgs>(this EventHandler<TEventArgs> eventToTrigger, object sender, TEventArgs eventArgs)
        where TEventArgs : EventArgs
        {
            if (eventToTrigger != null)
            {
                eventToTrigger(sender, eventArgs);                
            }
        }

        public static TReturnType SafeInvoke<TEventArgs, TReturnType>(this EventHandler<TEventArgs> eventToTrigger, object sender, TEventArgs eventArgs, Func<TEventArgs, TReturnType> retrieveDataFunction)
        where TEventArgs : EventArgs
        {
            // The function is checked first, so a missing function throws even when nothing is
            // subscribed. With no subscribers the result is the default of TReturnType, such as
            // null or 0.
            if (retrieveDataFunction == null)
            {
                throw new ArgumentNullException("retrieveDataFunction");
            }
            if (eventToTrigger != null)
            {
                eventToTrigger(sender, eventArgs);
				return retrieveDataFunction(eventArgs);
            }

			return default(TReturnType);
        }
    }
}
