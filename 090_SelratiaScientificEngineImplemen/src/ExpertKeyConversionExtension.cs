using Selratia.ScientificEngine.Implementations.LibraryImport.CApi;
using System.Collections.Generic;
using System.Linq;
using System;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

/// <summary>
/// Strings are marshalled into pinned native memory, while ini and limit are copied by value.
/// </summary>
internal static class ExpertKeyConversionExtension
{

    /// <summary>
    /// Sets the blittable from the specified Dto value.
    /// </summary>
    /// <param name="blittable">The blittable to be filled.</param>
    /// <param name="value">The Dto value to set.</param>
    /// <param name="pinManager">The pin manager for memory management.</param>
    public static void SetFromDto(this ref ExpertKey blittable, Selratia.ScientificEngine.Abstractions.ExpertKeyDto value, PinManager pinManager)
    {
        // What cl and memo become when they are null depends on the pin manager's Marshal.
        blittable.cl = pinManager.Marshal(value.cl);
        blittable.ini = value.ini;
        blittable.limit = value.limit;
        blittable.memo = pinManager.Marshal(value.memo);
    }

    /// <summary>
    /// Sets the span from the specified Dto list.
    /// </summary>
    /// <param name="span">The span to be filled.</param>
    /// <param name="dtoList">The Dto list to set.</param>
    /// <param name="pinManager">The pin manager for memory management.</param>
    public static void SetFromDto(this ref CApiSpan<ExpertKey> span, IList<Selratia.ScientificEngine.Abstractions.ExpertKeyDto>? dtoList, PinManager pinManager)
    {
        if (dtoList == null)
        {
            span.count = 0;
            span.data = UIntPtr.Zero;
            return;
        }
        // Each element is converted in place, so its strings are pinned before the array that
        // holds them.
        var list = new ExpertKey[dtoList.Count()];
        for (var i = 0; i < list.Length; i++)
        {
            list[i].SetFromDto(dtoList[i], pinManager);
        }

        span.count = (UInt32)list.Length;
        span.data = pinManager.PinArray(list);
    }
}
