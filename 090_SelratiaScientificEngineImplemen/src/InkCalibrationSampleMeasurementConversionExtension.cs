using Selratia.ScientificEngine.Implementations.LibraryImport.CApi;
using System.Collections.Generic;
using System.Linq;
using System;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

/// <summary>
/// The substrate id is optional and is sent as a pointer to a one-element pinned array that holds
/// the string pointer.
/// </summary>
internal static class InkCalibrationSampleMeasurementConversionExtension
{

    /// <summary>
    /// Sets the blittable from the specified Dto value.
    /// </summary>
    /// <param name="blittable">The blittable to be filled.</param>
    /// <param name="value">The Dto value to set.</param>
    /// <param name="pinManager">The pin manager for memory management.</param>
    public static void SetFromDto(this ref InkCalibrationSampleMeasurement blittable, Selratia.ScientificEngine.Abstractions.InkCalibrationSampleMeasurementDto value, PinManager pinManager)
    {
        // When the id is null the field is not assigned and keeps its previous value, which is
        // null for a freshly allocated array element.
        if (value.substrate_id != null)
        {
            // Two levels are pinned here: the marshalled string, and the single-slot array that
            // points to it.
            blittable.substrate_id = pinManager.PinArray([pinManager.Marshal(value.substrate_id)]);
        }

        blittable.remission_measurement.SetFromDto(value.remission_measurement, pinManager);
    }

    /// <summary>
    /// Sets the span from the specified Dto list.
    /// </summary>
    /// <param name="span">The span to be filled.</param>
    /// <param name="dtoList">The Dto list to set.</param>
    /// <param name="pinManager">The pin manager for memory management.</param>
    public static void SetFromDto(this ref CApiSpan<InkCalibrationSampleMeasurement> span, IList<Selratia.ScientificEngine.Abstractions.InkCalibrationSampleMeasurementDto>? dtoList, PinManager pinManager)
    {
        // A null list gives a zero count and a null pointer.
        if (dtoList == null)
        {
            span.count = 0;
            span.data = UIntPtr.Zero;
            return;
        }
        var list = new InkCalibrationSampleMeasurement[dtoList.Count()];
        for (var i = 0; i < list.Length; i++)
        {
            list[i].SetFromDto(dtoList[i], pinManager);
        }

        span.count = (UInt32)list.Length;
        span.data = pinManager.PinArray(list);
    }
}
