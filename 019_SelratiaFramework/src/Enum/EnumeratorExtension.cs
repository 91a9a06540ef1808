/*
 * Helpers for enumerators and lists. The enumerator helpers reposition with Reset, which iterator
 * methods do not support and answer with NotSupportedException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Selratia.Framework.Enum
{
    public static class EnumeratorExtension
    {
        /// <summary>
        /// Returns the next element, or, at the end, the element that was current before the call.
        /// </summary>
        public static T MoveToNextElement<T>(this IEnumerator<T> enumerator)
        {
            T current = enumerator.Current;
            if (enumerator.MoveNext())
                return enumerator.Current;
            return current;
        }

        public static T FirstElement<T>(this IEnumerator<T> enumerator)
        {
            enumerator.Reset();
            T firstElement = default(T);
            if (enumerator.MoveNext())
                firstElement = enumerator.Current;
            return firstElement;
        }

        public static IList<T> ShallowClone<T>(this IList<T> listToClone)
        {
            // The copy has the same concrete type and the same element references; types without a
            // parameterless constructor, such as arrays, throw ArgumentException.
            var constructor = listToClone.GetType().GetConstructor(Type.EmptyTypes);
            if (constructor == null)
                throw new ArgumentException("No empty constructor for list of type " + listToClone.GetType().FullName);

            var newList = (IList<T>)constructor.Invoke(null);
            foreach (var element in listToClone)
                newList.Add(element);

            return newList;
        }

        public static IList<T> DeepClone<T>(this IList<T> listToClone) where T : ICloneable
        {
            // Always returns a List<T>, whatever the source type, holding each element's Clone().
            return listToClone.Select(item => (T)item.Clone()).ToList();
        }

        public static bool IsNullOrEmpty(this ICollection collection)
        {
            return (collection == null) || (collection.Count == 0);
        }

        /// <summary>
        /// This overload is needed beside the ICollection one because IList&lt;T&gt; does not
        /// implement ICollection.
        /// </summary>
        public static bool IsNullOrEmpty<T>(this IList<T> collection)
        {
            return (collection == null) || (collection.Count == 0);
        }

        public static int Count<T>(this IEnumerator<T> enumerator)
        {
            int retVal = 0;
            // Resetting before and after counting leaves the enumerator back at its start.
            enumerator.Reset();
            while (enumerator.MoveNext())
                retVal++;
            enumerator.Reset();
            return retVal;
        }
    }
}
