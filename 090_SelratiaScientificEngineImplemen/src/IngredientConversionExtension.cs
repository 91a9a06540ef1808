using Selratia.ScientificEngine.Implementations.LibraryImport.CApi;
using System.Collections.Generic;
using System.Linq;
using System;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

/// <summary>
/// Converts an ingredient's id string and its list of component concentrations.
/// </summary>
internal static class IngredientConversionExtension
{

    /// <summary>
    /// Sets the blittable from the specified Dto value.
    /// </summary>
    /// <param name="blittable">The blittable to be filled.</param>
    /// <param name="value">The Dto value to set.</param>
    /// <param name="pinManager">The pin manager for memory management.</param>
    public static void SetFromDto(this ref Ingredient blittable, Selratia.ScientificEngine.Abstractions.IngredientDto value, PinManager pinManager)
    {
        // The id pointer and the concentration span both depend on the same pin manager staying
        // alive.
        blittable.id = pinManager.Marshal(value.id);
        blittable.component_concentrations.SetFromDto(value.component_concentrations, pinManager);
    }

    /// <summary>
    /// Sets the span from the specified Dto list.
    /// </summary>
    /// <param name="span">The span to be filled.</param>
    /// <param name="dtoList">The Dto list to set.</param>
    /// <param name="pinManager">The pin manager for memory management.</param>
    public static void SetFromDto(this ref CApiSpan<Ingredient> span, IList<Selratia.ScientificEngine.Abstractions.IngredientDto>? dtoList, PinManager pinManager)
    {
        // A null list gives a zero count and a null pointer.
        if (dtoList == null)
        {
            span.count = 0;
            span.data = UIntPtr.Zero;
            return;
        }
        // Elements are filled in place through the array index.
        var list = new Ingredient[dtoList.Count()];
        for (var i = 0; i < list.Length; i++)
        {
            list[i].SetFromDto(dtoList[i], pinManager);
        }

        span.count = (UInt32)list.Length;
        span.data = pinManager.PinArray(list);
    }
}
