// used by IfsxColorantSetImporter (also called by the colorant set editor and the web UI)
using System;
using System.Linq;

namespace Selratia.Framework.Architecture
{
    /// <summary>
    /// Helpers for exceptions that come out of tasks.
    /// </summary>
    public static class TaskRunner
    {
        /// <summary>
        /// Returns the one exception an aggregate wraps (after flattening nested aggregates), or the
        /// aggregate itself when it wraps none or several.
        /// </summary>
        public static Exception GetSingleInnerExceptionIfPossible(this AggregateException aggregateException)
        {
            var inner = aggregateException.Flatten().InnerExceptions;
            return inner.Count == 1 ? inner.Single() : aggregateException;
        }
    }
}
