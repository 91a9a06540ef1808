/*
 * Copies the three numeric formulation fields from their DTO into the blittable struct. A DTO list
 * becomes a counted span over a pinned array of these structs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal static class PigmentFormulationParameterConversionExtension
{
    public static void SetFromDto(this ref PigmentFormulationParameter blittable, Abstractions.PigmentFormulationParameterDto value, PinManager pinManager)
    {
        blittable.concentration = value.concentration;
        blittable.binder_concentration = value.binder_concentration;
        blittable.density = value.density;
    }
    
    public static void SetFromDto(this ref CApiSpan<PigmentFormulationParameter> span, IList<Abstractions.PigmentFormulationParameterDto>? dtoList, PinManager pinManager)
    {
        // A null list maps to count 0 and a zero pointer. Otherwise the count is the array length
        // cast to uint, which cannot be negative.
        if (dtoList == null)
        {
            span.count = 0;
            span.data = UIntPtr.Zero;
        }
        else
        {
            var nativeListInstance = new PigmentFormulationParameter[dtoList.Count()];
            for (var i = 0; i < nativeListInstance.Length; i++)
            {
                SetFromDto(ref nativeListInstance[i], dtoList[i], pinManager);
            }

            span.count = (uint)nativeListInstance.Length;
            span.data = pinManager.PinArray(nativeListInstance);
        }
    }
}
