/*
 * Records which exception types have been reported in a process-wide set, guarded by a lock on the
 * set itself, so callers can later ask whether a type was seen and reset the set. Matching is by
 * exact type, so reporting a derived exception doesn't mark its base type as observed.
 */
using System;
using System.Collections.Generic;

namespace ObriLin.Core.Health
{
    public static class HealthStatusReport
    {
        private static readonly HashSet<Type> ObservedExceptions = new HashSet<Type>();

        public static void ReportException(Exception exception)
        {
            lock (ObservedExceptions)
            {
                ObservedExceptions.Add(exception.GetType());
            }
        }
        
        public static bool HasObserved<T>() where T : Exception
        {
            return HasObserved(typeof(T));
        }
        
        public static bool HasObserved(Type exceptionType)
        {
            lock (ObservedExceptions)
            {
                if (ObservedExceptions.Contains(exceptionType))
                {
                    return true;
                }
            }

            return false;
        }

        public static void Clear()
        {
            lock (ObservedExceptions)
            {
                ObservedExceptions.Clear();
            }
        }
    }
}
