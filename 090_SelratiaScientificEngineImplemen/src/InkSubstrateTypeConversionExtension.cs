/*
 * Maps the abstraction-layer InkSubstrateType enum onto the native InkSubstrateType, for one value
 * or a whole list, by plain casts that keep the underlying number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal static class InkSubstrateTypeConversionExtension
{
    public static void SetFromDto(this ref InkSubstrateType blittable, Selratia.ScientificEngine.Abstractions.InkSubstrateType value, PinManager pinManager)
    {
        blittable = (InkSubstrateType)value;
    }

    public static void SetFromDto(this ref CApiSpan<InkSubstrateType> span, IList<Selratia.ScientificEngine.Abstractions.InkSubstrateType> dtoList, PinManager pinManager)
    {
        if (dtoList is null)
        {
            span.count = 0;
            span.data = UIntPtr.Zero;
            return;
        }

        var items = new InkSubstrateType[dtoList.Count()];

        for (var i = 0; i < items.Length; ++i)
        {
            // The list overload casts directly instead of calling the single-value overload. The
            // result is the same, and no value is checked against the defined members.
            items[i] = (InkSubstrateType)dtoList[i];
        }

        span.count = (UInt32)items.Length;
        span.data = pinManager.PinArray(items);
    }
}
