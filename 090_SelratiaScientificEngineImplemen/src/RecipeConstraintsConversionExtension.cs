/*
 * Builds the blittable RecipeConstraints from its DTO. The component and ingredient constraints
 * and relations are each converted through their own SetFromDto with the same pinManager. A list
 * of DTOs is packed as a counted span over a pinned array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal static class RecipeConstraintsConversionExtension
{
    public static void SetFromDto(this ref RecipeConstraints blittable, Abstractions.RecipeConstraintsDto value, PinManager pinManager)
    {
        blittable.component_constraints.SetFromDto(value.component_constraints, pinManager);
        blittable.ingredient_constraints.SetFromDto(value.ingredient_constraints, pinManager);
        blittable.component_relations.SetFromDto(value.component_relations, pinManager);
        blittable.ingredient_relations.SetFromDto(value.ingredient_relations, pinManager);
    }
    
    public static void SetFromDto(this ref CApiSpan<RecipeConstraints> span, IList<Abstractions.RecipeConstraintsDto>? dtoList, PinManager pinManager)
    {
        // A null list produces count 0 and a zero pointer directly, so native code sees no array
        // at all rather than a pinned empty one.
        if (dtoList == null)
        {
            span.count = 0;
            span.data = UIntPtr.Zero;
        }
        else
        {
            var nativeListInstance = new RecipeConstraints[dtoList.Count()];
            for (var i = 0; i < nativeListInstance.Length; i++)
            {
                SetFromDto(ref nativeListInstance[i], dtoList[i], pinManager);
            }

            span.count = (uint)nativeListInstance.Length;
            span.data = pinManager.PinArray(nativeListInstance);
        }
    }
}
