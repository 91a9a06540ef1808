/*
 * Copies OpticalDataCalculationConfig DTOs into blittable structs, singly or as a span, and maps
 * the model onto the native PredictionModel enum.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal static class OpticalDataCalculationConfigConversionExtension
{
    public static void SetFromDto(this ref OpticalDataCalculationConfig blittable, OpticalDataCalculationConfigDto value, PinManager pinManager)
    {
        // binder_index, white_index and black_index are copied without being checked against any
        // component list, so their range depends on the DTO.
        blittable.binder_index = value.binder_index;
        blittable.white_index = value.white_index;
        blittable.black_index = value.black_index;
        blittable.model = (PredictionModel)value.model;
    }

    /// <summary>
    /// A null list gives an empty span with a zero pointer. Otherwise each element is converted
    /// before the array reaches PinArray.
    /// </summary>
    public static void SetFromDto(this ref CApiSpan<OpticalDataCalculationConfig> span, IList<OpticalDataCalculationConfigDto> dtoList, PinManager pinManager)
    {
        if (dtoList is null)
        {
            span.count = 0;
            span.data = UIntPtr.Zero;
            return;
        }

        var items = new OpticalDataCalculationConfig[dtoList.Count()];

        for (var i = 0; i < items.Length; ++i)
        {
            SetFromDto(ref items[i], dtoList[i], pinManager);
        }

        span.count = (UInt32)items.Length;
        span.data = pinManager.PinArray(items);
    }
}
