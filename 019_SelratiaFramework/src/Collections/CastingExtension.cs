/*
 * Filters or casts sequences of reference types into new lists. The IgnoringCast overloads keep
 * only the items that are of the target type and drop the rest, while StrongCast casts every item
 * and fails on the first one that does not fit. All three build a fresh List and never change the
 * source.
 */
using System.Collections;
using System.Collections.Generic;

namespace Selratia.Framework.Collections;

public static class CastingExtension
{
    /// <summary>
    ///     does not throw if enumerable contains items of different type. Tries to cast to TTo,
    ///     if false than ignores item.
    /// </summary>
    /// <typeparam name="TFrom"></typeparam>
    /// <typeparam name="TTo"></typeparam>
    /// <param name="enumerable">collection of items of type tfrom</param>
    /// <returns></returns>
    public static List<TTo> IgnoringCast<TFrom, TTo>(this IEnumerable<TFrom> enumerable)
        where TFrom : class
        where TTo : class
    {
        var list = new List<TTo>();
        foreach (var item in enumerable)
        {
            // Null items fail the type test and are left out; a null source throws when
            // enumerated, unlike the non-generic overload.
            if (item is TTo i)
            {
                list.Add(i);
            }
        }
        return list;
    }

    public static List<TTo> IgnoringCast<TTo>(this IEnumerable enumerable) where TTo : class
    {
        var list = new List<TTo>();
        // A null source gives an empty list instead of an exception.
        if (enumerable == null)
        {
            return list;
        }
        foreach (var item in enumerable)
        {
            if (item is TTo i)
            {
                list.Add(i);
            }
        }
        return list;
    }

    /// <summary>
    ///     throws exception if there is an item in the enumerable is not castable to tto
    /// </summary>
    /// <typeparam name="TFrom"></typeparam>
    /// <typeparam name="TTo"></typeparam>
    /// <param name="enumerable"></param>
    /// <returns></returns>
    public static List<TTo> StrongCast<TFrom, TTo>(this IEnumerable<TFrom> enumerable)
        where TFrom : class
        where TTo : TFrom
    {
        var list = new List<TTo>();
        if (enumerable == null)
        {
            return list;
        }
        foreach (var item in enumerable)
        {
            // An item that is not a TTo throws InvalidCastException here and the partly filled
            // list is discarded; null items pass the cast and are added as null.
            list.Add((TTo)item);
        }
        return list;
    }
}
