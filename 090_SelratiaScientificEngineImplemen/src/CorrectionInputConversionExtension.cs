using Selratia.ScientificEngine.Implementations.LibraryImport.CApi;
using System.Collections.Generic;
using System.Linq;
using System;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

/// <summary>
/// Fills a correction input field by field, and each nested conversion pins its own arrays and
/// strings with the same pin manager.
/// </summary>
internal static class CorrectionInputConversionExtension
{

    /// <summary>
    /// Sets the blittable from the specified Dto value.
    /// </summary>
    /// <param name="blittable">The blittable to be filled.</param>
    /// <param name="value">The Dto value to set.</param>
    /// <param name="pinManager">The pin manager for memory management.</param>
    public static void SetFromDto(this ref CorrectionInput blittable, Selratia.ScientificEngine.Abstractions.CorrectionInputDto value, PinManager pinManager)
    {
        // All pinned memory created here belongs to the pin manager, so it must stay alive until
        // the native call returns.
        blittable.target.SetFromDto(value.target, pinManager);
        blittable.correction_mode.SetFromDto(value.correction_mode, pinManager);
        blittable.physical_samples.SetFromDto(value.physical_samples, pinManager);
        blittable.ingredient_set.SetFromDto(value.ingredient_set, pinManager);
        blittable.recipe_constraints.SetFromDto(value.recipe_constraints, pinManager);
    }

    /// <summary>
    /// Sets the span from the specified Dto list.
    /// </summary>
    /// <param name="span">The span to be filled.</param>
    /// <param name="dtoList">The Dto list to set.</param>
    /// <param name="pinManager">The pin manager for memory management.</param>
    public static void SetFromDto(this ref CApiSpan<CorrectionInput> span, IList<Selratia.ScientificEngine.Abstractions.CorrectionInputDto>? dtoList, PinManager pinManager)
    {
        // A null list yields count zero and a null pointer; an empty list yields count zero with a
        // pinned zero-length array.
        if (dtoList == null)
        {
            span.count = 0;
            span.data = UIntPtr.Zero;
            return;
        }
        var list = new CorrectionInput[dtoList.Count()];
        for (var i = 0; i < list.Length; i++)
        {
            list[i].SetFromDto(dtoList[i], pinManager);
        }

        span.count = (UInt32)list.Length;
        span.data = pinManager.PinArray(list);
    }
}
