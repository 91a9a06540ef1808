using Selratia.ScientificEngine.Abstractions;
using Selratia.ScientificEngine.Implementations.LibraryImport.CApi;
using System.Collections.Generic;
using System.Linq;
using System;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

/// <summary>
/// Converts the four constraint target kinds into a tagged union, where the tag tells the native
/// side which union member is valid.
/// </summary>
internal static class ConstraintTargetValueConversionExtension
{
    /// <summary>
    /// Sets the blittable from the specified Dto value.
    /// </summary>
    /// <param name="blittable">The blittable to be filled.</param>
    /// <param name="value">The Dto value to set.</param>
    /// <param name="pinManager">The pin manager for memory management.</param>
    /// <exception cref="ArgumentOutOfRangeException">Thrown when the value type is unknown.</exception>
    public static void SetFromDto(this ref ConstraintTargetValue blittable, IConstraintTargetValue value, PinManager pinManager)
    {
        // The tag is set together with the member it names, so the two always agree for a given
        // element.
        switch (value)
        {
            case RelativeValueDto variant:
                blittable.tag = ConstraintTargetValue.ConstraintTargetValueTags.RelativeValue;
                blittable.u.RelativeValue.SetFromDto(variant, pinManager);
                break;
            case RelativeRangeDto variant:
                blittable.tag = ConstraintTargetValue.ConstraintTargetValueTags.RelativeRange;
                blittable.u.RelativeRange.SetFromDto(variant, pinManager);
                break;
            case AbsoluteValueDto variant:
                blittable.tag = ConstraintTargetValue.ConstraintTargetValueTags.AbsoluteValue;
                blittable.u.AbsoluteValue.SetFromDto(variant, pinManager);
                break;
            case AbsoluteRangeDto variant:
                blittable.tag = ConstraintTargetValue.ConstraintTargetValueTags.AbsoluteRange;
                blittable.u.AbsoluteRange.SetFromDto(variant, pinManager);
                break;
            // A null value or any other implementation of the interface ends here, so a new target
            // kind needs its own case before it can be sent.
            default:
                throw new ArgumentOutOfRangeException(nameof(value), "Unknown variant subtype");
        }
    }

    /// <summary>
    /// Sets the span from the specified Dto list.
    /// </summary>
    /// <param name="span">The span to be filled.</param>
    /// <param name="dtoList">The Dto list to set.</param>
    /// <param name="pinManager">The pin manager for memory management.</param>
    public static void SetFromDto(this ref CApiSpan<ConstraintTargetValue> span, IList<Selratia.ScientificEngine.Abstractions.IConstraintTargetValue>? dtoList, PinManager pinManager)
    {
        if (dtoList == null)
        {
            span.count = 0;
            span.data = UIntPtr.Zero;
            return;
        }
        // Elements are filled in place through the array index because they are value types;
        // working on a copy would leave the array unchanged.
        var list = new ConstraintTargetValue[dtoList.Count()];
        for (var i = 0; i < list.Length; i++)
        {
            list[i].SetFromDto(dtoList[i], pinManager);
        }

        span.count = (UInt32)list.Length;
        span.data = pinManager.PinArray(list);
    }
}
