/*
 * Builds the blittable InkSubstrate by delegating its config and calibration parts to their own
 * conversion extensions, and builds a CApiSpan of them from a DTO list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal static class InkSubstrateConversionExtension
{
    public static void SetFromDto(this ref InkSubstrate blittable, InkSubstrateDto value, PinManager pinManager)
    {
        // Both parts are nested structs filled in place through ref, so any arrays they contain go
        // to the same PinManager as the outer span.
        InkSubstrateConfigConversionExtension.SetFromDto(ref blittable.config, value.config, pinManager);
        InkSubstrateCalibrationConversionExtension.SetFromDto(ref blittable.calibration, value.calibration, pinManager);
    }

    public static void SetFromDto(this ref CApiSpan<InkSubstrate> span, IList<InkSubstrateDto> dtoList, PinManager pinManager)
    {
        if (dtoList is null)
        {
            span.count = 0;
            span.data = UIntPtr.Zero;
            return;
        }

        var items = new InkSubstrate[dtoList.Count()];

        for (var i = 0; i < items.Length; ++i)
        {
            SetFromDto(ref items[i], dtoList[i], pinManager);
        }

        span.count = (UInt32)items.Length;
        span.data = pinManager.PinArray(items);
    }
}
