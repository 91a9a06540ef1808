/*
 * Wraps the ingredient amounts of a RecipeIngredientsDto into the blittable RecipeIngredients. A
 * list of these DTOs becomes a counted span over a pinned array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal static class RecipeIngredientsConversionExtension
{
    public static void SetFromDto(this ref RecipeIngredients blittable, Abstractions.RecipeIngredientsDto value, PinManager pinManager)
    {
        blittable.ingredient_amounts.SetFromDto(value.ingredient_amounts, pinManager);
    }
    
    public static void SetFromDto(this ref CApiSpan<RecipeIngredients> span, IList<Abstractions.RecipeIngredientsDto>? dtoList, PinManager pinManager)
    {
        if (dtoList == null)
        {
            span.count = 0;
            span.data = UIntPtr.Zero;
        }
        else
        {
            // Each struct is filled in place before the array goes to PinArray. Two DTOs, for
            // instance, give count 2 and a pointer to both converted structs.
            var nativeListInstance = new RecipeIngredients[dtoList.Count()];
            for (var i = 0; i < nativeListInstance.Length; i++)
            {
                SetFromDto(ref nativeListInstance[i], dtoList[i], pinManager);
            }

            span.count = (uint)nativeListInstance.Length;
            span.data = pinManager.PinArray(nativeListInstance);
        }
    }
}
