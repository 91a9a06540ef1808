/*
 * Copies the batch amount, dosage, pigment load limit and two flags of a SampleFormulationDto into
 * the blittable SampleFormulation. A list of these DTOs becomes a counted span over a pinned
 * array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal static class SampleFormulationConversionExtension
{
    public static void SetFromDto(this ref SampleFormulation blittable, Abstractions.SampleFormulationDto value, PinManager pinManager)
    {
        blittable.batch_amount = value.batch_amount;
        blittable.dosage = value.dosage;
        // Both by_volume and is_volumetric are stored as 1u for true and 0u for false. Each is
        // copied independently of the other.
        blittable.by_volume = value.by_volume ? 1u : 0u;
        blittable.max_pigment_load_in_concentrate = value.max_pigment_load_in_concentrate;
        blittable.is_volumetric = value.is_volumetric ? 1u : 0u;
    }
    
    public static void SetFromDto(this ref CApiSpan<SampleFormulation> span, IList<Abstractions.SampleFormulationDto>? dtoList, PinManager pinManager)
    {
        if (dtoList == null)
        {
            span.count = 0;
            span.data = UIntPtr.Zero;
        }
        else
        {
            // The array is sized from the list, filled in order, and only then pinned.
            var nativeListInstance = new SampleFormulation[dtoList.Count()];
            for (var i = 0; i < nativeListInstance.Length; i++)
            {
                SetFromDto(ref nativeListInstance[i], dtoList[i], pinManager);
            }

            span.count = (uint)nativeListInstance.Length;
            span.data = pinManager.PinArray(nativeListInstance);
        }
    }
}
