/*
 * Copies the dosage, by-volume flag and pigment count of a SolidsInputDto into the blittable
 * SolidsInput. Its paste and pig members go through their own SetFromDto. A list of inputs becomes
 * a counted span over a pinned array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal static class SolidsInputConversionExtension
{
    public static void SetFromDto(this ref SolidsInput blittable, Abstractions.SolidsInputDto value, PinManager pinManager)
    {
        blittable.dosage = value.dosage;
        // True is stored as 1u and false as 0u.
        blittable.by_volume = value.by_volume ? 1u : 0u;
        // The pigment count is taken as given and is not checked against the pig span converted
        // below.
        blittable.number_of_pigments = value.number_of_pigments;
        blittable.paste.SetFromDto(value.paste, pinManager);
        blittable.pig.SetFromDto(value.pig, pinManager);
    }
    
    public static void SetFromDto(this ref CApiSpan<SolidsInput> span, IList<Abstractions.SolidsInputDto>? dtoList, PinManager pinManager)
    {
        if (dtoList == null)
        {
            span.count = 0;
            span.data = UIntPtr.Zero;
        }
        else
        {
            var nativeListInstance = new SolidsInput[dtoList.Count()];
            for (var i = 0; i < nativeListInstance.Length; i++)
            {
                SetFromDto(ref nativeListInstance[i], dtoList[i], pinManager);
            }

            span.count = (uint)nativeListInstance.Length;
            span.data = pinManager.PinArray(nativeListInstance);
        }
    }
}
