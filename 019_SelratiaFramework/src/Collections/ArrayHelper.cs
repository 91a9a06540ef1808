/*
 * Static helpers for one-dimensional arrays: element-wise equality of two arrays, a shallow copy,
 * and a lookup of an object in an object array.
 */
using System;
using System.Linq;

namespace Selratia.Framework.Collections;

#region Using Directives

#endregion

/// <summary>
///     Summary description for ArrayHelper.
/// </summary>
public static class ArrayHelper
{
    public static bool EqualArray<T>(this T[] a1, T[] a2)
    {
        if (a1 == a2)
            return true;

        if (a1 == null || a2 == null)
            return false;

        if (a1.Length != a2.Length)
            return false;

        // This runs only when the lengths match, so a2[i] is always in range; object.Equals treats
        // two null elements as equal.
        var mismatch = a1.Where((t, i) => !Equals(t, a2[i])).Any();
        return !mismatch;
    }

    public static T[] CloneArray<T>(this T[] a)
    {
        var b = new T[a.Length];
        Array.Copy(a, b, a.Length);
        return b;
    }

    /// <summary>
    /// The == on object compares references, so a boxed 5 is not found in an array holding a
    /// different boxed 5; a null array throws when enumerated.
    /// </summary>
    public static bool IsInArray(object o, object[] array)
    {
        foreach (var t in array)
        {
            if (o == t)
                return true;
        }

        return false;
    }
}
