/*
 * Finds the element type of a sequence type through reflection. FindIEnumerable looks for a
 * matching IEnumerable<T> on the type itself, then on its generic arguments, its interfaces and
 * its base types. GetElementType returns the T it finds, or the type unchanged when none is found.
 */
using System;
using System.Collections.Generic;

namespace ObriLin.Core
{
    internal static class TypeSystem
    {
        internal static Type GetElementType(Type seqType)
        {
            Type ienum = FindIEnumerable(seqType);
            // Non-sequences come back unchanged; for example, int gives int, and List<string>
            // gives string.
            if (ienum == null) return seqType;
            return ienum.GetGenericArguments()[0];
        }
        private static Type FindIEnumerable(Type seqType)
        {
            // string is left out on purpose so it counts as a single value rather than a sequence
            // of char, and GetElementType returns string itself.
            if (seqType == null || seqType == typeof(string))
                return null;
            if (seqType.IsArray)
                return typeof(IEnumerable<>).MakeGenericType(seqType.GetElementType());
            // For a generic type, each type argument is tried as T in IEnumerable<T>; for example,
            // Dictionary<int, string> matches neither, and the interface search below then finds
            // IEnumerable<KeyValuePair<int, string>>.
            if (seqType.IsGenericType) {
                foreach (Type arg in seqType.GetGenericArguments()) {
                    Type ienum = typeof(IEnumerable<>).MakeGenericType(arg);
                    if (ienum.IsAssignableFrom(seqType)) {
                        return ienum;
                    }
                }
            }
            Type[] ifaces = seqType.GetInterfaces();
            if (ifaces.Length > 0) {
                foreach (Type iface in ifaces) {
                    var fiEnumerable = FindIEnumerable(iface);
                    if (fiEnumerable != null) return fiEnumerable;
                }
            }
            // The search stops at object, which has no IEnumerable implementation to find.
            if (seqType.BaseType != null && seqType.BaseType != typeof(object)) {
                return FindIEnumerable(seqType.BaseType);
            }
            return null;
        }
    }
}
