using Selratia.ScientificEngine.Implementations.LibraryImport.CApi;
using System.Collections.Generic;
using System.Linq;
using System;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

/// <summary>
/// Maps the engine's constraint domain enum onto the native 16-bit enum by numeric value, so both
/// enums must keep matching member numbers.
/// </summary>
internal static class ConstraintDomainConversionExtension
{

    /// <summary>
    /// Sets the blittable from the specified Dto value.
    /// </summary>
    /// <param name="blittable">The blittable to be filled.</param>
    /// <param name="value">The Dto value to set.</param>
    /// <param name="pinManager">The pin manager for memory management.</param>
    public static void SetFromDto(this ref ConstraintDomain blittable, Selratia.ScientificEngine.Abstractions.ConstraintDomain value, PinManager pinManager)
    {
        // The value is widened to Int32 and then narrowed to Int16 with no range check, so an
        // underlying value outside the Int16 range wraps silently instead of failing.
        blittable = (ConstraintDomain)(Int16)(Int32)value; // Enum as Int32;
    }

    /// <summary>
    /// Sets the span from the specified Dto list.
    /// </summary>
    /// <param name="span">The span to be filled.</param>
    /// <param name="dtoList">The Dto list to set.</param>
    /// <param name="pinManager">The pin manager for memory management.</param>
    public static void SetFromDto(this ref CApiSpan<ConstraintDomain> span, IList<Selratia.ScientificEngine.Abstractions.ConstraintDomain>? dtoList, PinManager pinManager)
    {
        // A null list becomes a zero count with a null data pointer, so the native side sees an
        // empty span rather than an unset one.
        if (dtoList == null)
        {
            span.count = 0;
            span.data = UIntPtr.Zero;
            return;
        }
        // The array is pinned after it is filled, so the pinned copy already holds the converted
        // values when the span points at it.
        var list = new ConstraintDomain[dtoList.Count()];
        for (var i = 0; i < list.Length; i++)
        {
            list[i] = (ConstraintDomain)(Int16)(Int32)dtoList[i]; // Enum as Int32;
        }

        span.count = (UInt32)list.Length;
        span.data = pinManager.PinArray(list);
    }
}
