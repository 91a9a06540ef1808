using Selratia.ScientificEngine.Implementations.LibraryImport.CApi;
using System.Collections.Generic;
using System.Linq;
using System;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

/// <summary>
/// Wraps a list of ingredient ids in a nested span; a null id list becomes an empty span.
/// </summary>
internal static class IngredientCombinationConversionExtension
{

    /// <summary>
    /// Sets the blittable from the specified Dto value.
    /// </summary>
    /// <param name="blittable">The blittable to be filled.</param>
    /// <param name="value">The Dto value to set.</param>
    /// <param name="pinManager">The pin manager for memory management.</param>
    public static void SetFromDto(this ref IngredientCombination blittable, Selratia.ScientificEngine.Abstractions.IngredientCombinationDto value, PinManager pinManager)
    {
        // The nested span data is pinned separately from the outer array that holds this element.
        blittable.ingredient_ids.SetFromDto(value.ingredient_ids, pinManager);
    }

    /// <summary>
    /// Sets the span from the specified Dto list.
    /// </summary>
    /// <param name="span">The span to be filled.</param>
    /// <param name="dtoList">The Dto list to set.</param>
    /// <param name="pinManager">The pin manager for memory management.</param>
    public static void SetFromDto(this ref CApiSpan<IngredientCombination> span, IList<Selratia.ScientificEngine.Abstractions.IngredientCombinationDto>? dtoList, PinManager pinManager)
    {
        // A null list gives a zero count with a null pointer.
        if (dtoList == null)
        {
            span.count = 0;
            span.data = UIntPtr.Zero;
            return;
        }
        // Inner id arrays are pinned while each element is filled, and the outer array is pinned
        // afterwards.
        var list = new IngredientCombination[dtoList.Count()];
        for (var i = 0; i < list.Length; i++)
        {
            list[i].SetFromDto(dtoList[i], pinManager);
        }

        span.count = (UInt32)list.Length;
        span.data = pinManager.PinArray(list);
    }
}
