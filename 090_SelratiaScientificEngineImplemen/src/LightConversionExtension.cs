/*
 * Fills blittable Light structs from LightDto. format and observer are copied directly, and the
 * illuminant is delegated to IlluminantConversionExtension with the caller's PinManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal static class LightConversionExtension
{
    public static void SetFromDto(this ref Light blittable, LightDto value, PinManager pinManager)
    {
        blittable.format = value.format;
        blittable.observer = value.observer;
        IlluminantConversionExtension.SetFromDto(ref blittable.illuminant, value.illuminant, pinManager);
    }

    /// <summary>
    /// The list overload converts every element before it sets count and data, so the span is
    /// filled only once all items are ready.
    /// </summary>
    public static void SetFromDto(this ref CApiSpan<Light> span, IList<LightDto> dtoList, PinManager pinManager)
    {
        if (dtoList is null)
        {
            span.count = 0;
            span.data = UIntPtr.Zero;
            return;
        }

        var items = new Light[dtoList.Count()];

        for (var i = 0; i < items.Length; ++i)
        {
            SetFromDto(ref items[i], dtoList[i], pinManager);
        }

        span.count = (UInt32)items.Length;
        span.data = pinManager.PinArray(items);
    }
}
