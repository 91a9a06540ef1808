/*
 * Copies a PigmentDto into the blittable Pigment by recursing into the config, optical data,
 * formulation parameter and parent pigment conversions. It can do the same for a whole list,
 * producing a counted span over a pinned array. Every nested list is converted with the one
 * pinManager passed down, so the whole tree is built against that manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal static class PigmentConversionExtension
{
    public static void SetFromDto(this ref Pigment blittable, Abstractions.PigmentDto value, PinManager pinManager)
    {
        blittable.config.SetFromDto(value.config, pinManager);
        blittable.optical_data.SetFromDto(value.optical_data, pinManager);
        blittable.formulation_parameter.SetFromDto(value.formulation_parameter, pinManager);
        blittable.cost = value.cost;
        blittable.low = value.low;
        blittable.high = value.high;
        blittable.pot.SetFromDto(value.pot, pinManager);
        blittable.fix = value.fix;
        blittable.anchor = value.anchor;
        blittable.amount = value.amount;
        blittable.used = value.used ? 1u : 0u;
        blittable.expert_data = pinManager.Marshal(value.expert_data);
        blittable.strength = value.strength;
        // no_of_parent_pigs is copied as given. Nothing here checks it against the count of the
        // span built on the next lines.
        blittable.no_of_parent_pigs = value.no_of_parent_pigs;
        blittable.parent_pigments.SetFromDto(value.parent_pigments, pinManager);
        blittable.parent_pigment_ratios.SetFromDto(value.parent_pigment_ratios, pinManager);
    }
    
    public static void SetFromDto(this ref CApiSpan<Pigment> span, IList<Abstractions.PigmentDto>? dtoList, PinManager pinManager)
    {
        if (dtoList == null)
        {
            span.count = 0;
            span.data = UIntPtr.Zero;
        }
        else
        {
            // Each element is written in place by ref, so the array already holds the converted
            // values when PinArray receives it.
            var nativeListInstance = new Pigment[dtoList.Count()];
            for (var i = 0; i < nativeListInstance.Length; i++)
            {
                SetFromDto(ref nativeListInstance[i], dtoList[i], pinManager);
            }

            span.count = (uint)nativeListInstance.Length;
            span.data = pinManager.PinArray(nativeListInstance);
        }
    }
}
