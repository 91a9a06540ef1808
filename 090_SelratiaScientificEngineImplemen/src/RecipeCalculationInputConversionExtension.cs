/*
 * Turns a recipe calculation input DTO into its blittable form. Each of its five members, from the
 * ingredient combinations through the recipe constraints, goes to that member's own conversion,
 * all with one shared pinManager. The list overload wraps several inputs in a counted span over a
 * pinned array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal static class RecipeCalculationInputConversionExtension
{
    public static void SetFromDto(this ref RecipeCalculationInput blittable, Abstractions.RecipeCalculationInputDto value, PinManager pinManager)
    {
        blittable.ingredient_combinations.SetFromDto(value.ingredient_combinations, pinManager);
        blittable.target.SetFromDto(value.target, pinManager);
        blittable.target_ingredient_amount.SetFromDto(value.target_ingredient_amount, pinManager);
        blittable.ingredient_set.SetFromDto(value.ingredient_set, pinManager);
        blittable.recipe_constraints.SetFromDto(value.recipe_constraints, pinManager);
    }
    
    public static void SetFromDto(this ref CApiSpan<RecipeCalculationInput> span, IList<Abstractions.RecipeCalculationInputDto>? dtoList, PinManager pinManager)
    {
        if (dtoList == null)
        {
            span.count = 0;
            span.data = UIntPtr.Zero;
        }
        else
        {
            // Count() on an IList reads the list's Count property, so sizing the array does not
            // walk the list. The loop then indexes the list directly.
            var nativeListInstance = new RecipeCalculationInput[dtoList.Count()];
            for (var i = 0; i < nativeListInstance.Length; i++)
            {
                SetFromDto(ref nativeListInstance[i], dtoList[i], pinManager);
            }

            span.count = (uint)nativeListInstance.Length;
            span.data = pinManager.PinArray(nativeListInstance);
        }
    }
}
