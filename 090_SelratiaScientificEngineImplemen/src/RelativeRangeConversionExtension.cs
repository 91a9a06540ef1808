/*
 * Copies the lower and upper bounds of a RelativeRangeDto into the blittable RelativeRange and
 * converts its excluded indices through their own span conversion. A list of ranges becomes a
 * counted span over a pinned array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal static class RelativeRangeConversionExtension
{
    public static void SetFromDto(this ref RelativeRange blittable, Abstractions.RelativeRangeDto value, PinManager pinManager)
    {
        // Bounds are copied unchanged, and nothing here checks that lower_bound is not above
        // upper_bound. Swapped bounds therefore reach native code as given.
        blittable.lower_bound = value.lower_bound;
        blittable.upper_bound = value.upper_bound;
        blittable.excluded_indices.SetFromDto(value.excluded_indices, pinManager);
    }
    
    public static void SetFromDto(this ref CApiSpan<RelativeRange> span, IList<Abstractions.RelativeRangeDto>? dtoList, PinManager pinManager)
    {
        if (dtoList == null)
        {
            span.count = 0;
            span.data = UIntPtr.Zero;
        }
        else
        {
            var nativeListInstance = new RelativeRange[dtoList.Count()];
            for (var i = 0; i < nativeListInstance.Length; i++)
            {
                SetFromDto(ref nativeListInstance[i], dtoList[i], pinManager);
            }

            span.count = (uint)nativeListInstance.Length;
            span.data = pinManager.PinArray(nativeListInstance);
        }
    }
}
