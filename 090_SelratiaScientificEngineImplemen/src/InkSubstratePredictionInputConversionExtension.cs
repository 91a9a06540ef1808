/*
 * Converts InkSubstratePredictionInput DTOs into blittable structs.
 * InkSubstrateCalibrationConversionExtension fills the substrate calibration, and geometry is cast
 * to the native Geometry enum.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal static class InkSubstratePredictionInputConversionExtension
{
    public static void SetFromDto(this ref InkSubstratePredictionInput blittable, InkSubstratePredictionInputDto value, PinManager pinManager)
    {
        InkSubstrateCalibrationConversionExtension.SetFromDto(ref blittable.substrate, value.substrate, pinManager);
        blittable.geometry = (Geometry)value.geometry;
    }

    /// <summary>
    /// A null list leaves the span empty with a zero data field. Otherwise count equals the list's
    /// Count and data holds what PinArray returns for the converted array.
    /// </summary>
    public static void SetFromDto(this ref CApiSpan<InkSubstratePredictionInput> span, IList<InkSubstratePredictionInputDto> dtoList, PinManager pinManager)
    {
        if (dtoList is null)
        {
            span.count = 0;
            span.data = UIntPtr.Zero;
            return;
        }

        var items = new InkSubstratePredictionInput[dtoList.Count()];

        for (var i = 0; i < items.Length; ++i)
        {
            SetFromDto(ref items[i], dtoList[i], pinManager);
        }

        span.count = (UInt32)items.Length;
        span.data = pinManager.PinArray(items);
    }
}
