/*
 * Fills the blittable PigmentConfig from its DTO, either one struct at a time or for a whole list
 * as a counted span. The list overload allocates a native array and fills each slot in place
 * through the single-struct overload. Only after that does it pin the array, using the same
 * pinManager that marshals the strings and the nested refractive index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal static class PigmentConfigConversionExtension
{
    public static void SetFromDto(this ref PigmentConfig blittable, Abstractions.PigmentConfigDto value, PinManager pinManager)
    {
        blittable.guid = pinManager.Marshal(value.guid);
        blittable.name = pinManager.Marshal(value.name);
        blittable.model = (PredictionModel)value.model;
        blittable.format = value.format;
        blittable.component_type = (ComponentType)value.component_type;
        blittable.calibration_titer = value.calibration_titer;
        // True becomes 1u and false becomes 0u, which is the flag form the struct stores.
        blittable.use_concentration_correction = value.use_concentration_correction ? 1u : 0u;
        blittable.opaque_and_binder = value.opaque_and_binder ? 1u : 0u;
        blittable.refractive_index.SetFromDto(value.refractive_index, pinManager);
    }
    
    public static void SetFromDto(this ref CApiSpan<PigmentConfig> span, IList<Abstractions.PigmentConfigDto>? dtoList, PinManager pinManager)
    {
        // A null list gives an empty span with a zero pointer. An empty but non-null list still
        // calls PinArray, with a zero-length array.
        if (dtoList == null)
        {
            span.count = 0;
            span.data = UIntPtr.Zero;
        }
        else
        {
            var nativeListInstance = new PigmentConfig[dtoList.Count()];
            for (var i = 0; i < nativeListInstance.Length; i++)
            {
                SetFromDto(ref nativeListInstance[i], dtoList[i], pinManager);
            }

            span.count = (uint)nativeListInstance.Length;
            span.data = pinManager.PinArray(nativeListInstance);
        }
    }
}
