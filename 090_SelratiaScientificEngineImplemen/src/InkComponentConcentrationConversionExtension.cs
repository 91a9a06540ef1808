using Selratia.ScientificEngine.Implementations.LibraryImport.CApi;
using System.Collections.Generic;
using System.Linq;
using System;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

/// <summary>
/// Pairs a component id string with a concentration value that is copied as is.
/// </summary>
internal static class InkComponentConcentrationConversionExtension
{

    /// <summary>
    /// Sets the blittable from the specified Dto value.
    /// </summary>
    /// <param name="blittable">The blittable to be filled.</param>
    /// <param name="value">The Dto value to set.</param>
    /// <param name="pinManager">The pin manager for memory management.</param>
    public static void SetFromDto(this ref InkComponentConcentration blittable, Selratia.ScientificEngine.Abstractions.InkComponentConcentrationDto value, PinManager pinManager)
    {
        // The id pointer is valid only while the pin manager holds it.
        blittable.component_id = pinManager.Marshal(value.component_id);
        blittable.concentration = value.concentration;
    }

    /// <summary>
    /// Sets the span from the specified Dto list.
    /// </summary>
    /// <param name="span">The span to be filled.</param>
    /// <param name="dtoList">The Dto list to set.</param>
    /// <param name="pinManager">The pin manager for memory management.</param>
    public static void SetFromDto(this ref CApiSpan<InkComponentConcentration> span, IList<Selratia.ScientificEngine.Abstractions.InkComponentConcentrationDto>? dtoList, PinManager pinManager)
    {
        // A null list gives a zero count and a null pointer.
        if (dtoList == null)
        {
            span.count = 0;
            span.data = UIntPtr.Zero;
            return;
        }
        // Elements are filled in place through the array index.
        var list = new InkComponentConcentration[dtoList.Count()];
        for (var i = 0; i < list.Length; i++)
        {
            list[i].SetFromDto(dtoList[i], pinManager);
        }

        span.count = (UInt32)list.Length;
        span.data = pinManager.PinArray(list);
    }
}
