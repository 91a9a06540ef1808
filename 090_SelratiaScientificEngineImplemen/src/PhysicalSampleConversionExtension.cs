/*
 * Fills the blittable PhysicalSample from PhysicalSampleDto by copying scalar fields, turning
 * flags into 1u or 0u, marshalling the name through PinManager and converting the rw, rb, pig,
 * conc and paste lists into spans. The list overload converts each sample in order and then passes
 * the array to PinArray.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal static class PhysicalSampleConversionExtension
{
    public static void SetFromDto(this ref PhysicalSample blittable, PhysicalSampleDto value, PinManager pinManager)
    {
        // measurements and pigs are copied as plain values, separately from the spans, so nothing
        // here ties pigs to the length of pig or conc.
        blittable.measurements = value.measurements;
        blittable.has_gloss = value.has_gloss ? 1u : 0u;
        SampleConfigConversionExtension.SetFromDto(ref blittable.config, value.config, pinManager);
        blittable.substrate_index = value.substrate_index;
        CApiSpanPrimitiveExtensions.SetFromDto(ref blittable.rw, value.rw, pinManager);
        CApiSpanPrimitiveExtensions.SetFromDto(ref blittable.rb, value.rb, pinManager);
        blittable.pigs = value.pigs;
        CApiSpanPrimitiveExtensions.SetFromDto(ref blittable.pig, value.pig, pinManager);
        CApiSpanPrimitiveExtensions.SetFromDto(ref blittable.conc, value.conc, pinManager);
        blittable.is_transmission = value.is_transmission ? 1u : 0u;
        // name goes through pinManager.Marshal, the same PinManager that receives every nested
        // array of this struct.
        blittable.name = pinManager.Marshal(value.name);
        blittable.weight = value.weight;
        CApiSpanPrimitiveExtensions.SetFromDto(ref blittable.paste, value.paste, pinManager);
    }

    public static void SetFromDto(this ref CApiSpan<PhysicalSample> span, IList<PhysicalSampleDto> dtoList, PinManager pinManager)
    {
        if (dtoList is null)
        {
            span.count = 0;
            span.data = UIntPtr.Zero;
            return;
        }

        var items = new PhysicalSample[dtoList.Count()];

        for (var i = 0; i < items.Length; ++i)
        {
            SetFromDto(ref items[i], dtoList[i], pinManager);
        }

        span.count = (UInt32)items.Length;
        span.data = pinManager.PinArray(items);
    }
}
