using Selratia.ScientificEngine.Implementations.LibraryImport.CApi;
using System.Collections.Generic;
using System.Linq;
using System;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

/// <summary>
/// The three enums are passed by numeric value narrowed to 16 bits, so their member numbers must
/// match the native enums.
/// </summary>
internal static class IngredientSetConversionExtension
{

    /// <summary>
    /// Sets the blittable from the specified Dto value.
    /// </summary>
    /// <param name="blittable">The blittable to be filled.</param>
    /// <param name="value">The Dto value to set.</param>
    /// <param name="pinManager">The pin manager for memory management.</param>
    public static void SetFromDto(this ref IngredientSet blittable, Selratia.ScientificEngine.Abstractions.IngredientSetDto value, PinManager pinManager)
    {
        // A value outside the Int16 range would wrap silently instead of raising an error.
        blittable.model = (PredictionModel)(Int16)(Int32)value.model; // Enum as Int32;
        // The format is copied directly without conversion.
        blittable.format = value.format;
        blittable.components.SetFromDto(value.components, pinManager);
        blittable.component_unit = (Unit)(Int16)(Int32)value.component_unit; // Enum as Int32;
        blittable.ingredient_unit = (Unit)(Int16)(Int32)value.ingredient_unit; // Enum as Int32;
        blittable.densities.SetFromDto(value.densities, pinManager);
        blittable.ingredients.SetFromDto(value.ingredients, pinManager);
    }

    /// <summary>
    /// Sets the span from the specified Dto list.
    /// </summary>
    /// <param name="span">The span to be filled.</param>
    /// <param name="dtoList">The Dto list to set.</param>
    /// <param name="pinManager">The pin manager for memory management.</param>
    public static void SetFromDto(this ref CApiSpan<IngredientSet> span, IList<Selratia.ScientificEngine.Abstractions.IngredientSetDto>? dtoList, PinManager pinManager)
    {
        // A null list gives an empty span with a null pointer.
        if (dtoList == null)
        {
            span.count = 0;
            span.data = UIntPtr.Zero;
            return;
        }
        // Each element pins its own nested arrays and strings before the outer array is pinned.
        var list = new IngredientSet[dtoList.Count()];
        for (var i = 0; i < list.Length; i++)
        {
            list[i].SetFromDto(dtoList[i], pinManager);
        }

        span.count = (UInt32)list.Length;
        span.data = pinManager.PinArray(list);
    }
}
