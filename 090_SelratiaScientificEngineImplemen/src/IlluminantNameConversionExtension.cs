using Selratia.ScientificEngine.Implementations.LibraryImport.CApi;
using System.Collections.Generic;
using System.Linq;
using System;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

/// <summary>
/// Only the name string is carried, marshalled into memory that the pin manager owns until it is
/// disposed.
/// </summary>
internal static class IlluminantNameConversionExtension
{

    /// <summary>
    /// Sets the blittable from the specified Dto value.
    /// </summary>
    /// <param name="blittable">The blittable to be filled.</param>
    /// <param name="value">The Dto value to set.</param>
    /// <param name="pinManager">The pin manager for memory management.</param>
    public static void SetFromDto(this ref IlluminantName blittable, Selratia.ScientificEngine.Abstractions.IlluminantNameDto value, PinManager pinManager)
    {
        // The native pointer is only valid for the pin manager's lifetime.
        blittable.name = pinManager.Marshal(value.name);
    }

    /// <summary>
    /// Sets the span from the specified Dto list.
    /// </summary>
    /// <param name="span">The span to be filled.</param>
    /// <param name="dtoList">The Dto list to set.</param>
    /// <param name="pinManager">The pin manager for memory management.</param>
    public static void SetFromDto(this ref CApiSpan<IlluminantName> span, IList<Selratia.ScientificEngine.Abstractions.IlluminantNameDto>? dtoList, PinManager pinManager)
    {
        // A null list gives a zero count and a null pointer.
        if (dtoList == null)
        {
            span.count = 0;
            span.data = UIntPtr.Zero;
            return;
        }
        // Elements are converted in place, so each name is pinned before the array is pinned.
        var list = new IlluminantName[dtoList.Count()];
        for (var i = 0; i < list.Length; i++)
        {
            list[i].SetFromDto(dtoList[i], pinManager);
        }

        span.count = (UInt32)list.Length;
        span.data = pinManager.PinArray(list);
    }
}
