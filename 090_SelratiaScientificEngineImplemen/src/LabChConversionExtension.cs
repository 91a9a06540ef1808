/*
 * Copies LabCh DTOs into blittable structs, either singly or as a CApiSpan built from a list and
 * passed to PinManager.PinArray.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal static class LabChConversionExtension
{
    public static void SetFromDto(this ref LabCh blittable, LabChDto value, PinManager pinManager)
    {
        // All five values are copied as given. C and h are not recomputed from a and b here, so
        // whether they agree depends on the DTO.
        blittable.L = value.L;
        blittable.a = value.a;
        blittable.b = value.b;
        blittable.C = value.C;
        blittable.h = value.h;
    }

    public static void SetFromDto(this ref CApiSpan<LabCh> span, IList<LabChDto> dtoList, PinManager pinManager)
    {
        if (dtoList is null)
        {
            span.count = 0;
            span.data = UIntPtr.Zero;
            return;
        }

        var items = new LabCh[dtoList.Count()];

        for (var i = 0; i < items.Length; ++i)
        {
            SetFromDto(ref items[i], dtoList[i], pinManager);
        }

        span.count = (UInt32)items.Length;
        span.data = pinManager.PinArray(items);
    }
}
