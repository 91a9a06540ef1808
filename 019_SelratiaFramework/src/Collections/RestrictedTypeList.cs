/*
 * Thread-safe list of Type objects whose generic constraints admit only TConstraint or types
 * derived from or implementing it, with every access under one lock. Add keeps duplicates and
 * Remove takes out only the first match. ToList returns a copy, so callers can iterate it while
 * others change the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selratia.Framework.Collections
{
    public class RestrictedTypeList<TConstraint>
    {
        private readonly List<Type> innerList;
        private readonly object accessLock = new object();

        public RestrictedTypeList()
        {
            innerList = [];
        }

        public void Add<T>() where T : TConstraint
        {
            lock (accessLock)
            {
                innerList.Add(typeof(T));
            }
        }

        public void Remove<T>() where T : TConstraint
        {
            var typeToRemove = typeof(T);

            lock (accessLock)
            {
                if (innerList.Contains(typeToRemove))
                {
                    innerList.Remove(typeToRemove);
                }
            }
        }

        public List<Type> ToList()
        {
            lock (accessLock)
            {
                return innerList.ToList();
            }
        }
    }
}
