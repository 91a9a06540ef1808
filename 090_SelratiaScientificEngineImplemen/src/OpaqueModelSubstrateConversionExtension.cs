/*
 * Converts OpaqueModelSubstrate DTOs into blittable structs by casting geometry to the native
 * Geometry enum and copying format unchanged. The list overload builds the array and passes it to
 * PinManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal static class OpaqueModelSubstrateConversionExtension
{
    public static void SetFromDto(this ref OpaqueModelSubstrate blittable, OpaqueModelSubstrateDto value, PinManager pinManager)
    {
        blittable.geometry = (Geometry)value.geometry;
        blittable.format = value.format;
    }

    /// <summary>
    /// A null list gives count 0 and a zero data field; otherwise count matches the list's Count.
    /// </summary>
    public static void SetFromDto(this ref CApiSpan<OpaqueModelSubstrate> span, IList<OpaqueModelSubstrateDto> dtoList, PinManager pinManager)
    {
        if (dtoList is null)
        {
            span.count = 0;
            span.data = UIntPtr.Zero;
            return;
        }

        var items = new OpaqueModelSubstrate[dtoList.Count()];

        for (var i = 0; i < items.Length; ++i)
        {
            SetFromDto(ref items[i], dtoList[i], pinManager);
        }

        span.count = (UInt32)items.Length;
        span.data = pinManager.PinArray(items);
    }
}
