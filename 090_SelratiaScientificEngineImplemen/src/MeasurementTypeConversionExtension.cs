/*
 * Maps the abstraction-layer MeasurementType enum onto the native MeasurementType, for one value
 * or a list, keeping each underlying number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal static class MeasurementTypeConversionExtension
{
    public static void SetFromDto(this ref MeasurementType blittable, Selratia.ScientificEngine.Abstractions.MeasurementType value, PinManager pinManager)
    {
        blittable = (MeasurementType)value;
    }

    /// <summary>
    /// A null list gives an empty span with a zero pointer.
    /// </summary>
    public static void SetFromDto(this ref CApiSpan<MeasurementType> span, IList<Selratia.ScientificEngine.Abstractions.MeasurementType> dtoList, PinManager pinManager)
    {
        if (dtoList is null)
        {
            span.count = 0;
            span.data = UIntPtr.Zero;
            return;
        }

        var items = new MeasurementType[dtoList.Count()];

        for (var i = 0; i < items.Length; ++i)
        {
            // Elements are cast in place rather than through the single-value overload, and an
            // undefined numeric value passes through unchanged.
            items[i] = (MeasurementType)dtoList[i];
        }

        span.count = (UInt32)items.Length;
        span.data = pinManager.PinArray(items);
    }
}
