/*
 * Copies a SampleConfigDto into the blittable SampleConfig: scalars go across directly and the
 * optical-contact flag as a number. A list of DTOs becomes a counted span over a pinned array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal static class SampleConfigConversionExtension
{
    public static void SetFromDto(this ref SampleConfig blittable, Abstractions.SampleConfigDto value, PinManager pinManager)
    {
        blittable.topcoat_thickness = value.topcoat_thickness;
        blittable.target_titer = value.target_titer;
        // has_optical_contact is stored as 1u when true and 0u when false.
        blittable.has_optical_contact = value.has_optical_contact ? 1u : 0u;
        blittable.thickness = value.thickness;
    }
    
    public static void SetFromDto(this ref CApiSpan<SampleConfig> span, IList<Abstractions.SampleConfigDto>? dtoList, PinManager pinManager)
    {
        // Null gives count 0 and a zero pointer without calling PinArray.
        if (dtoList == null)
        {
            span.count = 0;
            span.data = UIntPtr.Zero;
        }
        else
        {
            var nativeListInstance = new SampleConfig[dtoList.Count()];
            for (var i = 0; i < nativeListInstance.Length; i++)
            {
                SetFromDto(ref nativeListInstance[i], dtoList[i], pinManager);
            }

            span.count = (uint)nativeListInstance.Length;
            span.data = pinManager.PinArray(nativeListInstance);
        }
    }
}
