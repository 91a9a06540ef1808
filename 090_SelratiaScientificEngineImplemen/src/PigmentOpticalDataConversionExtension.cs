/*
 * Fills a blittable PigmentOpticalData by passing each of its six DTO members to that member's own
 * SetFromDto, all with the same pinManager. A list of these DTOs becomes a counted span over a
 * pinned array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal static class PigmentOpticalDataConversionExtension
{
    public static void SetFromDto(this ref PigmentOpticalData blittable, Abstractions.PigmentOpticalDataDto value, PinManager pinManager)
    {
        blittable.tau.SetFromDto(value.tau, pinManager);
        blittable.omega.SetFromDto(value.omega, pinManager);
        blittable.concentration_correction.SetFromDto(value.concentration_correction, pinManager);
        blittable.lambda.SetFromDto(value.lambda, pinManager);
        blittable.g_f.SetFromDto(value.g_f, pinManager);
        blittable.g_b.SetFromDto(value.g_b, pinManager);
    }
    
    public static void SetFromDto(this ref CApiSpan<PigmentOpticalData> span, IList<Abstractions.PigmentOpticalDataDto>? dtoList, PinManager pinManager)
    {
        if (dtoList == null)
        {
            span.count = 0;
            span.data = UIntPtr.Zero;
        }
        else
        {
            // Slot i is converted from dtoList[i] in place, so the pinned array keeps the list's
            // order. For example, three DTOs give count 3, and the DTO at index 1 lands in slot 1.
            var nativeListInstance = new PigmentOpticalData[dtoList.Count()];
            for (var i = 0; i < nativeListInstance.Length; i++)
            {
                SetFromDto(ref nativeListInstance[i], dtoList[i], pinManager);
            }

            span.count = (uint)nativeListInstance.Length;
            span.data = pinManager.PinArray(nativeListInstance);
        }
    }
}
