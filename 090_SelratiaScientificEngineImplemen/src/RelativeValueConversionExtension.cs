/*
 * Copies the value of a RelativeValueDto and converts its excluded indices into a span on the
 * blittable RelativeValue. A list of these DTOs is packed as a counted span over a pinned array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal static class RelativeValueConversionExtension
{
    public static void SetFromDto(this ref RelativeValue blittable, Abstractions.RelativeValueDto value, PinManager pinManager)
    {
        blittable.value = value.value;
        blittable.excluded_indices.SetFromDto(value.excluded_indices, pinManager);
    }
    
    public static void SetFromDto(this ref CApiSpan<RelativeValue> span, IList<Abstractions.RelativeValueDto>? dtoList, PinManager pinManager)
    {
        if (dtoList == null)
        {
            span.count = 0;
            span.data = UIntPtr.Zero;
        }
        else
        {
            // Slots are filled in list order before pinning, so index i of the native array
            // matches dtoList[i].
            var nativeListInstance = new RelativeValue[dtoList.Count()];
            for (var i = 0; i < nativeListInstance.Length; i++)
            {
                SetFromDto(ref nativeListInstance[i], dtoList[i], pinManager);
            }

            span.count = (uint)nativeListInstance.Length;
            span.data = pinManager.PinArray(nativeListInstance);
        }
    }
}
