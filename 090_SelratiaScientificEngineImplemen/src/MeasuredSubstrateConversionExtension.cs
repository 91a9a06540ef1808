/*
 * Converts MeasuredSubstrateDto into the blittable MeasuredSubstrate. It maps the measurement type
 * enum, turns the flags into unsigned integers and passes the rw and rb value lists to
 * CApiSpanPrimitiveExtensions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal static class MeasuredSubstrateConversionExtension
{
    public static void SetFromDto(this ref MeasuredSubstrate blittable, MeasuredSubstrateDto value, PinManager pinManager)
    {
        blittable.measurement_type = (MeasurementType)value.measurement_type;
        // Booleans become 1u or 0u because the struct stores these flags as unsigned integers.
        blittable.has_gloss = value.has_gloss ? 1u : 0u;
        blittable.is_metallic_mirror = value.is_metallic_mirror ? 1u : 0u;
        blittable.soak_percentage = value.soak_percentage;
        // rw and rb are converted separately, so nothing here checks that the two lists have equal
        // length.
        CApiSpanPrimitiveExtensions.SetFromDto(ref blittable.rw, value.rw, pinManager);
        CApiSpanPrimitiveExtensions.SetFromDto(ref blittable.rb, value.rb, pinManager);
    }

    public static void SetFromDto(this ref CApiSpan<MeasuredSubstrate> span, IList<MeasuredSubstrateDto> dtoList, PinManager pinManager)
    {
        if (dtoList is null)
        {
            span.count = 0;
            span.data = UIntPtr.Zero;
            return;
        }

        var items = new MeasuredSubstrate[dtoList.Count()];

        for (var i = 0; i < items.Length; ++i)
        {
            SetFromDto(ref items[i], dtoList[i], pinManager);
        }

        span.count = (UInt32)items.Length;
        span.data = pinManager.PinArray(items);
    }
}
