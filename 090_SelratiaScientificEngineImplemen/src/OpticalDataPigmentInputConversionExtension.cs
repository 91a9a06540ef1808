/*
 * Converts OpticalDataPigmentInput DTOs into blittable structs. The pigment config is filled in
 * place, optional optical data is attached as a one-element array and the used flag becomes an
 * unsigned integer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal static class OpticalDataPigmentInputConversionExtension
{
    public static void SetFromDto(this ref OpticalDataPigmentInput blittable, OpticalDataPigmentInputDto value, PinManager pinManager)
    {
        PigmentConfigConversionExtension.SetFromDto(ref blittable.config, value.config, pinManager);
        if (value.optical_data is not null)
        {
            // When optical_data is present, it is converted into a single-element array and the
            // PinArray result is stored. When it is absent the field keeps its prior value, which
            // is default for elements built by the list overload.
            var pared = new PigmentOpticalData[] { default };
            PigmentOpticalDataConversionExtension.SetFromDto(ref pared[0], value.optical_data, pinManager);
            blittable.optical_data = pinManager.PinArray(pared);
        }
        blittable.used = value.used ? 1u : 0u;
    }

    public static void SetFromDto(this ref CApiSpan<OpticalDataPigmentInput> span, IList<OpticalDataPigmentInputDto> dtoList, PinManager pinManager)
    {
        if (dtoList is null)
        {
            span.count = 0;
            span.data = UIntPtr.Zero;
            return;
        }

        var items = new OpticalDataPigmentInput[dtoList.Count()];

        for (var i = 0; i < items.Length; ++i)
        {
            SetFromDto(ref items[i], dtoList[i], pinManager);
        }

        span.count = (UInt32)items.Length;
        span.data = pinManager.PinArray(items);
    }
}
