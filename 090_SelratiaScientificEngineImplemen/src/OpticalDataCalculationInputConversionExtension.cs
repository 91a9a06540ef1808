/*
 * Assembles the blittable OpticalDataCalculationInput from its DTO by delegating config,
 * calibration samples, pigment components, measured substrates and light to their conversion
 * extensions, all with the one PinManager passed in. The list overload repeats this for each
 * element and then passes the array to PinArray.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal static class OpticalDataCalculationInputConversionExtension
{
    public static void SetFromDto(this ref OpticalDataCalculationInput blittable, OpticalDataCalculationInputDto value, PinManager pinManager)
    {
        // config and light are nested structs filled in place. The other three fields are spans,
        // so a null DTO list among them yields count 0 rather than an exception.
        OpticalDataCalculationConfigConversionExtension.SetFromDto(ref blittable.config, value.config, pinManager);
        CalibrationSampleConversionExtension.SetFromDto(ref blittable.calibration_samples, value.calibration_samples, pinManager);
        PigmentConfigConversionExtension.SetFromDto(ref blittable.components, value.components, pinManager);
        MeasuredSubstrateConversionExtension.SetFromDto(ref blittable.substrates, value.substrates, pinManager);
        LightConversionExtension.SetFromDto(ref blittable.light, value.light, pinManager);
    }

    public static void SetFromDto(this ref CApiSpan<OpticalDataCalculationInput> span, IList<OpticalDataCalculationInputDto> dtoList, PinManager pinManager)
    {
        if (dtoList is null)
        {
            span.count = 0;
            span.data = UIntPtr.Zero;
            return;
        }

        var items = new OpticalDataCalculationInput[dtoList.Count()];

        for (var i = 0; i < items.Length; ++i)
        {
            SetFromDto(ref items[i], dtoList[i], pinManager);
        }

        span.count = (UInt32)items.Length;
        span.data = pinManager.PinArray(items);
    }
}
