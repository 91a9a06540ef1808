/*
 * Builds the blittable SePhysicalSample from its DTO. The sample config, component concentrations,
 * both measured spectra and the substrate go through their own conversions with one shared
 * pinManager, while the measurement count and weight are copied. A list of samples becomes a
 * counted span over a pinned array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal static class SePhysicalSampleConversionExtension
{
    public static void SetFromDto(this ref SePhysicalSample blittable, Abstractions.SePhysicalSampleDto value, PinManager pinManager)
    {
        blittable.sample_config.SetFromDto(value.sample_config, pinManager);
        blittable.component_concentrations.SetFromDto(value.component_concentrations, pinManager);
        // number_of_measurements is copied as given. Nothing here compares it with the spectrum
        // spans built next.
        blittable.number_of_measurements = value.number_of_measurements;
        blittable.measured_color_spectrum.SetFromDto(value.measured_color_spectrum, pinManager);
        blittable.measured_contrast_spectrum.SetFromDto(value.measured_contrast_spectrum, pinManager);
        blittable.substrate.SetFromDto(value.substrate, pinManager);
        blittable.weight = value.weight;
    }
    
    public static void SetFromDto(this ref CApiSpan<SePhysicalSample> span, IList<Abstractions.SePhysicalSampleDto>? dtoList, PinManager pinManager)
    {
        if (dtoList == null)
        {
            span.count = 0;
            span.data = UIntPtr.Zero;
        }
        else
        {
            // Each sample is converted in place before the array is pinned.
            var nativeListInstance = new SePhysicalSample[dtoList.Count()];
            for (var i = 0; i < nativeListInstance.Length; i++)
            {
                SetFromDto(ref nativeListInstance[i], dtoList[i], pinManager);
            }

            span.count = (uint)nativeListInstance.Length;
            span.data = pinManager.PinArray(nativeListInstance);
        }
    }
}
