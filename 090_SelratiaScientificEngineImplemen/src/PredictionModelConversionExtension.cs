/*
 * Maps the abstractions PredictionModel value onto the native PredictionModel. A single value is
 * assigned through the ref; a list becomes a counted span over a pinned array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal static class PredictionModelConversionExtension
{
    public static void SetFromDto(this ref PredictionModel blittable, Abstractions.PredictionModel value, PinManager pinManager)
    {
        blittable = (PredictionModel)value;
    }
    
    public static void SetFromDto(this ref CApiSpan<PredictionModel> span, IList<Abstractions.PredictionModel>? dtoList, PinManager pinManager)
    {
        if (dtoList == null)
        {
            span.count = 0;
            span.data = UIntPtr.Zero;
        }
        else
        {
            var nativeListInstance = new PredictionModel[dtoList.Count()];
            for (var i = 0; i < nativeListInstance.Length; i++)
            {
                // The list path casts each element directly instead of calling the single-value
                // overload. The result is the same cast, and no range check is made on the value.
                nativeListInstance[i] = (PredictionModel)dtoList[i];
            }

            span.count = (uint)nativeListInstance.Length;
            span.data = pinManager.PinArray(nativeListInstance);
        }
    }
}
