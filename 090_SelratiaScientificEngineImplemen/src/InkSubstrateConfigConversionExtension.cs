/*
 * Copies InkSubstrateConfig DTOs into their blittable form, either singly or as a CApiSpan whose
 * array is built element by element and then passed to PinManager.PinArray.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal static class InkSubstrateConfigConversionExtension
{
    public static void SetFromDto(this ref InkSubstrateConfig blittable, InkSubstrateConfigDto value, PinManager pinManager)
    {
        // The id string becomes the struct's field through pinManager.Marshal. type is an enum
        // cast that keeps the numeric value without checking its range.
        blittable.id = pinManager.Marshal(value.id);
        blittable.type = (InkSubstrateType)value.type;
    }

    public static void SetFromDto(this ref CApiSpan<InkSubstrateConfig> span, IList<InkSubstrateConfigDto> dtoList, PinManager pinManager)
    {
        if (dtoList is null)
        {
            span.count = 0;
            span.data = UIntPtr.Zero;
            return;
        }

        var items = new InkSubstrateConfig[dtoList.Count()];

        for (var i = 0; i < items.Length; ++i)
        {
            SetFromDto(ref items[i], dtoList[i], pinManager);
        }

        span.count = (UInt32)items.Length;
        span.data = pinManager.PinArray(items);
    }
}
