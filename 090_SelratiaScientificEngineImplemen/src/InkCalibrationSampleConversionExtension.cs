using Selratia.ScientificEngine.Implementations.LibraryImport.CApi;
using System.Collections.Generic;
using System.Linq;
using System;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

/// <summary>
/// Converts one calibration sample: its id, thickness, component concentrations and measurements.
/// </summary>
internal static class InkCalibrationSampleConversionExtension
{

    /// <summary>
    /// Sets the blittable from the specified Dto value.
    /// </summary>
    /// <param name="blittable">The blittable to be filled.</param>
    /// <param name="value">The Dto value to set.</param>
    /// <param name="pinManager">The pin manager for memory management.</param>
    public static void SetFromDto(this ref InkCalibrationSample blittable, Selratia.ScientificEngine.Abstractions.InkCalibrationSampleDto value, PinManager pinManager)
    {
        // All four fields point into memory pinned by the pin manager, so the native call must
        // happen before it is disposed.
        blittable.id = pinManager.Marshal(value.id);
        blittable.thickness.SetFromDto(value.thickness, pinManager);
        blittable.component_concentrations.SetFromDto(value.component_concentrations, pinManager);
        blittable.measurements.SetFromDto(value.measurements, pinManager);
    }

    /// <summary>
    /// Sets the span from the specified Dto list.
    /// </summary>
    /// <param name="span">The span to be filled.</param>
    /// <param name="dtoList">The Dto list to set.</param>
    /// <param name="pinManager">The pin manager for memory management.</param>
    public static void SetFromDto(this ref CApiSpan<InkCalibrationSample> span, IList<Selratia.ScientificEngine.Abstractions.InkCalibrationSampleDto>? dtoList, PinManager pinManager)
    {
        // A null list gives a zero count and a null pointer.
        if (dtoList == null)
        {
            span.count = 0;
            span.data = UIntPtr.Zero;
            return;
        }
        // Elements are converted in place, so the nested spans are fully built before the outer
        // array is pinned.
        var list = new InkCalibrationSample[dtoList.Count()];
        for (var i = 0; i < list.Length; i++)
        {
            list[i].SetFromDto(dtoList[i], pinManager);
        }

        span.count = (UInt32)list.Length;
        span.data = pinManager.PinArray(list);
    }
}
