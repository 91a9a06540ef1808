/*
 * Converts a PredictionDto into the blittable Prediction by filling just its current ingredient
 * amounts. A list of these DTOs becomes a counted span over a pinned array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal static class PredictionConversionExtension
{
    public static void SetFromDto(this ref Prediction blittable, Abstractions.PredictionDto value, PinManager pinManager)
    {
        // The amounts are read through a cast to CorrectionModeDto. A PredictionDto that cannot be
        // converted to that type therefore fails here, before anything is written.
        blittable.current_ingredient_amounts.SetFromDto(((Abstractions.CorrectionModeDto)value).current_ingredient_amounts, pinManager);
    }
    
    public static void SetFromDto(this ref CApiSpan<Prediction> span, IList<Abstractions.PredictionDto>? dtoList, PinManager pinManager)
    {
        if (dtoList == null)
        {
            span.count = 0;
            span.data = UIntPtr.Zero;
        }
        else
        {
            var nativeListInstance = new Prediction[dtoList.Count()];
            for (var i = 0; i < nativeListInstance.Length; i++)
            {
                SetFromDto(ref nativeListInstance[i], dtoList[i], pinManager);
            }

            span.count = (uint)nativeListInstance.Length;
            span.data = pinManager.PinArray(nativeListInstance);
        }
    }
}
