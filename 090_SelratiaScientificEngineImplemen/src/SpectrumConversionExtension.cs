/*
 * Wraps the spectral values of a SpectrumDto into the blittable Spectrum through their own span
 * conversion. A list of spectra is packed as a counted span over a pinned array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal static class SpectrumConversionExtension
{
    public static void SetFromDto(this ref Spectrum blittable, Abstractions.SpectrumDto value, PinManager pinManager)
    {
        blittable.spectral_values.SetFromDto(value.spectral_values, pinManager);
    }
    
    public static void SetFromDto(this ref CApiSpan<Spectrum> span, IList<Abstractions.SpectrumDto>? dtoList, PinManager pinManager)
    {
        // Null yields count 0 and a zero pointer. An empty list still goes through PinArray, with
        // a zero-length array.
        if (dtoList == null)
        {
            span.count = 0;
            span.data = UIntPtr.Zero;
        }
        else
        {
            var nativeListInstance = new Spectrum[dtoList.Count()];
            for (var i = 0; i < nativeListInstance.Length; i++)
            {
                SetFromDto(ref nativeListInstance[i], dtoList[i], pinManager);
            }

            span.count = (uint)nativeListInstance.Length;
            span.data = pinManager.PinArray(nativeListInstance);
        }
    }
}
