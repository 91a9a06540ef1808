/*
 * Copies a RecipeDto into the blittable Recipe. The concentration and pig members go through their
 * own conversions, while number_of_pigments is copied as is. A list becomes a counted span over a
 * pinned array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal static class RecipeConversionExtension
{
    public static void SetFromDto(this ref Recipe blittable, Abstractions.RecipeDto value, PinManager pinManager)
    {
        blittable.concentration.SetFromDto(value.concentration, pinManager);
        // This count is taken from the DTO as given. Nothing here compares it with the lengths of
        // the spans built around it.
        blittable.number_of_pigments = value.number_of_pigments;
        blittable.pig.SetFromDto(value.pig, pinManager);
    }
    
    public static void SetFromDto(this ref CApiSpan<Recipe> span, IList<Abstractions.RecipeDto>? dtoList, PinManager pinManager)
    {
        if (dtoList == null)
        {
            span.count = 0;
            span.data = UIntPtr.Zero;
        }
        else
        {
            var nativeListInstance = new Recipe[dtoList.Count()];
            for (var i = 0; i < nativeListInstance.Length; i++)
            {
                SetFromDto(ref nativeListInstance[i], dtoList[i], pinManager);
            }

            span.count = (uint)nativeListInstance.Length;
            span.data = pinManager.PinArray(nativeListInstance);
        }
    }
}
