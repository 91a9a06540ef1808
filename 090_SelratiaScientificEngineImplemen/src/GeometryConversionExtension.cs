using Selratia.ScientificEngine.Implementations.LibraryImport.CApi;
using System.Collections.Generic;
using System.Linq;
using System;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

/// <summary>
/// Maps the geometry enum onto the native 16-bit enum by numeric value, so member numbers must
/// match on both sides.
/// </summary>
internal static class GeometryConversionExtension
{

    /// <summary>
    /// Sets the blittable from the specified Dto value.
    /// </summary>
    /// <param name="blittable">The blittable to be filled.</param>
    /// <param name="value">The Dto value to set.</param>
    /// <param name="pinManager">The pin manager for memory management.</param>
    public static void SetFromDto(this ref Geometry blittable, Selratia.ScientificEngine.Abstractions.Geometry value, PinManager pinManager)
    {
        // Out-of-range underlying values wrap silently when narrowed to Int16.
        blittable = (Geometry)(Int16)(Int32)value; // Enum as Int32;
    }

    /// <summary>
    /// Sets the span from the specified Dto list.
    /// </summary>
    /// <param name="span">The span to be filled.</param>
    /// <param name="dtoList">The Dto list to set.</param>
    /// <param name="pinManager">The pin manager for memory management.</param>
    public static void SetFromDto(this ref CApiSpan<Geometry> span, IList<Selratia.ScientificEngine.Abstractions.Geometry>? dtoList, PinManager pinManager)
    {
        if (dtoList == null)
        {
            span.count = 0;
            span.data = UIntPtr.Zero;
            return;
        }
        // The enum values are converted before the array is pinned, so the pinned block holds the
        // native values.
        var list = new Geometry[dtoList.Count()];
        for (var i = 0; i < list.Length; i++)
        {
            list[i] = (Geometry)(Int16)(Int32)dtoList[i]; // Enum as Int32;
        }

        span.count = (UInt32)list.Length;
        span.data = pinManager.PinArray(list);
    }
}
