using Selratia.ScientificEngine.Implementations.LibraryImport.CApi;
using System.Collections.Generic;
using System.Linq;
using System;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

/// <summary>
/// Pairs an ingredient id string with its amount; the id is marshalled and the amount is copied as
/// is.
/// </summary>
internal static class IngredientAmountConversionExtension
{

    /// <summary>
    /// Sets the blittable from the specified Dto value.
    /// </summary>
    /// <param name="blittable">The blittable to be filled.</param>
    /// <param name="value">The Dto value to set.</param>
    /// <param name="pinManager">The pin manager for memory management.</param>
    public static void SetFromDto(this ref IngredientAmount blittable, Selratia.ScientificEngine.Abstractions.IngredientAmountDto value, PinManager pinManager)
    {
        // The marshalled id stays valid only while the pin manager keeps it.
        blittable.ingredient_id = pinManager.Marshal(value.ingredient_id);
        blittable.amount = value.amount;
    }

    /// <summary>
    /// Sets the span from the specified Dto list.
    /// </summary>
    /// <param name="span">The span to be filled.</param>
    /// <param name="dtoList">The Dto list to set.</param>
    /// <param name="pinManager">The pin manager for memory management.</param>
    public static void SetFromDto(this ref CApiSpan<IngredientAmount> span, IList<Selratia.ScientificEngine.Abstractions.IngredientAmountDto>? dtoList, PinManager pinManager)
    {
        // A null list gives an empty span with a null pointer.
        if (dtoList == null)
        {
            span.count = 0;
            span.data = UIntPtr.Zero;
            return;
        }
        // Conversion writes directly into the array slots, because a local struct copy would be
        // lost.
        var list = new IngredientAmount[dtoList.Count()];
        for (var i = 0; i < list.Length; i++)
        {
            list[i].SetFromDto(dtoList[i], pinManager);
        }

        span.count = (UInt32)list.Length;
        span.data = pinManager.PinArray(list);
    }
}
