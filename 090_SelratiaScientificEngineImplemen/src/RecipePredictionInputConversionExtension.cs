/*
 * Converts a recipe prediction input DTO into its blittable form. The recipes, target, ingredient
 * set, target ingredient amount and recipe constraints each go through their own SetFromDto with
 * the same pinManager. A list of inputs becomes a counted span over a pinned array of the filled
 * structs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal static class RecipePredictionInputConversionExtension
{
    public static void SetFromDto(this ref RecipePredictionInput blittable, Abstractions.RecipePredictionInputDto value, PinManager pinManager)
    {
        blittable.recipes.SetFromDto(value.recipes, pinManager);
        blittable.target.SetFromDto(value.target, pinManager);
        blittable.ingredient_set.SetFromDto(value.ingredient_set, pinManager);
        blittable.target_ingredient_amount.SetFromDto(value.target_ingredient_amount, pinManager);
        blittable.recipe_constraints.SetFromDto(value.recipe_constraints, pinManager);
    }
    
    public static void SetFromDto(this ref CApiSpan<RecipePredictionInput> span, IList<Abstractions.RecipePredictionInputDto>? dtoList, PinManager pinManager)
    {
        if (dtoList == null)
        {
            span.count = 0;
            span.data = UIntPtr.Zero;
        }
        else
        {
            // The array length comes from the list. It is cast to uint for count only after every
            // slot has been converted.
            var nativeListInstance = new RecipePredictionInput[dtoList.Count()];
            for (var i = 0; i < nativeListInstance.Length; i++)
            {
                SetFromDto(ref nativeListInstance[i], dtoList[i], pinManager);
            }

            span.count = (uint)nativeListInstance.Length;
            span.data = pinManager.PinArray(nativeListInstance);
        }
    }
}
