/*
 * Fills the blittable InkSubstrateCalibration from its DTO, or a CApiSpan of them from a DTO list,
 * and passes every nested array to the shared PinManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal static class InkSubstrateCalibrationConversionExtension
{
    public static void SetFromDto(this ref InkSubstrateCalibration blittable, InkSubstrateCalibrationDto value, PinManager pinManager)
    {
        CApiSpanPrimitiveExtensions.SetFromDto(ref blittable.remissions, value.remissions, pinManager);
        CApiSpanPrimitiveExtensions.SetFromDto(ref blittable.reflection_fractions, value.reflection_fractions, pinManager);
        if (value.optical_data is not null)
        {
            // The optional optical_data travels as a one-element array given to PinArray. When it
            // is null the field is left untouched, which is default for elements built by the list
            // overload.
            var pared = new PigmentOpticalData[] { default };
            PigmentOpticalDataConversionExtension.SetFromDto(ref pared[0], value.optical_data, pinManager);
            blittable.optical_data = pinManager.PinArray(pared);
        }

    }

    public static void SetFromDto(this ref CApiSpan<InkSubstrateCalibration> span, IList<InkSubstrateCalibrationDto> dtoList, PinManager pinManager)
    {
        // A null list yields count 0 and a zero pointer, while an empty list still goes through
        // PinArray.
        if (dtoList is null)
        {
            span.count = 0;
            span.data = UIntPtr.Zero;
            return;
        }

        var items = new InkSubstrateCalibration[dtoList.Count()];

        for (var i =0; i< items.Length; ++i)
        {
            SetFromDto(ref items[i], dtoList[i], pinManager);
        }

        span.count = (UInt32)items.Length;
        span.data = pinManager.PinArray(items);
    }
}
