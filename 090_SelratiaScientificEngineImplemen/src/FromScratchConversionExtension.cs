using Selratia.ScientificEngine.Implementations.LibraryImport.CApi;
using System.Collections.Generic;
using System.Linq;
using System;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

/// <summary>
/// A from-scratch mode holds one target amount and a list of current amounts, each converted
/// through its own extension.
/// </summary>
internal static class FromScratchConversionExtension
{

    /// <summary>
    /// Sets the blittable from the specified Dto value.
    /// </summary>
    /// <param name="blittable">The blittable to be filled.</param>
    /// <param name="value">The Dto value to set.</param>
    /// <param name="pinManager">The pin manager for memory management.</param>
    public static void SetFromDto(this ref FromScratch blittable, Selratia.ScientificEngine.Abstractions.FromScratchDto value, PinManager pinManager)
    {
        blittable.target_ingredient_amount.SetFromDto(value.target_ingredient_amount, pinManager);
        // A null list of current amounts turns into an empty span with a null pointer.
        blittable.current_ingredient_amounts.SetFromDto(value.current_ingredient_amounts, pinManager);
    }

    /// <summary>
    /// Sets the span from the specified Dto list.
    /// </summary>
    /// <param name="span">The span to be filled.</param>
    /// <param name="dtoList">The Dto list to set.</param>
    /// <param name="pinManager">The pin manager for memory management.</param>
    public static void SetFromDto(this ref CApiSpan<FromScratch> span, IList<Selratia.ScientificEngine.Abstractions.FromScratchDto>? dtoList, PinManager pinManager)
    {
        // A null list gives a zero count and a null pointer, so the native side must read data
        // only when count is greater than zero.
        if (dtoList == null)
        {
            span.count = 0;
            span.data = UIntPtr.Zero;
            return;
        }
        var list = new FromScratch[dtoList.Count()];
        for (var i = 0; i < list.Length; i++)
        {
            list[i].SetFromDto(dtoList[i], pinManager);
        }

        span.count = (UInt32)list.Length;
        span.data = pinManager.PinArray(list);
    }
}
