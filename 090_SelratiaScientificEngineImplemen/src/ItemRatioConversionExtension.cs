/*
 * Copies ItemRatio DTOs into blittable structs field by field. index and ratio need no conversion,
 * so only the list overload uses PinManager, to take the finished array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal static class ItemRatioConversionExtension
{
    public static void SetFromDto(this ref ItemRatio blittable, ItemRatioDto value, PinManager pinManager)
    {
        blittable.index = value.index;
        blittable.ratio = value.ratio;
    }

    /// <summary>
    /// With a null list the span reads as zero items at a zero pointer.
    /// </summary>
    public static void SetFromDto(this ref CApiSpan<ItemRatio> span, IList<ItemRatioDto> dtoList, PinManager pinManager)
    {
        if (dtoList is null)
        {
            span.count = 0;
            span.data = UIntPtr.Zero;
            return;
        }

        var items = new ItemRatio[dtoList.Count()];

        for (var i = 0; i < items.Length; ++i)
        {
            SetFromDto(ref items[i], dtoList[i], pinManager);
        }

        span.count = (UInt32)items.Length;
        span.data = pinManager.PinArray(items);
    }
}
